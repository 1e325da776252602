// Stand-in for Unity's UnityEngine.SkinnedMeshRenderer (not the real engine).
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }

		public Transform rootBone { get; set; }

		public Transform[] bones { get; set; } = new Transform[0];
	}
}
