// Stand-in for Unity's UnityEngine.UI.Text (not the real engine).
namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		private string _text = string.Empty;

		public virtual string text
		{
			get => _text;
			set => _text = value ?? string.Empty;
		}

		public int fontSize { get; set; } = 14;

		public bool supportRichText { get; set; } = true;
	}
}
