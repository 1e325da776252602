// Stand-in for Unity's UnityEngine.UI.Image (not the real engine).
using System;

namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		#region Nested types

		public enum Type
		{
			Simple = 0,
			Sliced = 1,
			Tiled = 2,
			Filled = 3
		}

		public enum FillMethod
		{
			Horizontal = 0,
			Vertical = 1,
			Radial90 = 2,
			Radial180 = 3,
			Radial360 = 4
		}

		#endregion

		#region Private fields

		private float _fillAmount = 1f;

		#endregion

		#region Public properties

		public Sprite sprite { get; set; }

		/// <summary>
		/// Null when unset here; Unity's getter falls back to sprite.
		/// </summary>
		public Sprite overrideSprite { get; set; }

		public Type type { get; set; }

		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;

		public bool fillClockwise { get; set; } = true;

		public int fillOrigin { get; set; }

		public bool preserveAspect { get; set; }

		public float fillAmount
		{
			get => _fillAmount;
			set => _fillAmount = Math.Clamp(value, 0f, 1f);
		}

		#endregion
	}
}
