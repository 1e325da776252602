// Stand-in for Unity's UnityEngine.UI.MaskableGraphic (not the real engine).
namespace UnityEngine.UI
{
	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}
}
