// Stand-in for Unity's UnityEngine.CanvasRenderer (not the real engine): keeps the color and alpha it is given.
namespace UnityEngine
{
	public class CanvasRenderer : Component
	{
		private Color _color = Color.white;

		public void SetColor(Color color) => _color = color;

		public Color GetColor() => _color;

		public void SetAlpha(float alpha) => _color = new Color(_color.r, _color.g, _color.b, alpha);

		public float GetAlpha() => _color.a;
	}
}
