// Stand-in for Unity's UnityEngine.UI.Outline (not the real engine).
namespace UnityEngine.UI
{
	public class Outline : Shadow
	{
	}
}
