// Stand-in for Unity's UnityEngine.MeshRenderer (not the real engine).
namespace UnityEngine
{
	public class MeshRenderer : Renderer
	{
	}
}
