// Stand-in for Unity's UnityEngine.BoxCollider (not the real engine).
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;

		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds => TransformBox(center, size);
	}
}
