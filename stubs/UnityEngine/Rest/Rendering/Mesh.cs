// Stand-in for Unity's UnityEngine.Mesh (not the real engine): a named asset without geometry.
namespace UnityEngine
{
	public class Mesh : Object
	{
	}
}
