// Stand-in for Unity's UnityEngine.Canvas (not the real engine).
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public int sortingOrder { get; set; }

		public bool overrideSorting { get; set; }

		public float scaleFactor { get; set; } = 1f;

		public Camera worldCamera { get; set; }
	}
}
