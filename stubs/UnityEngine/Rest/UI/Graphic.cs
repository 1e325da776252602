// Stand-in for Unity's UnityEngine.UI.Graphic (not the real engine): holds what a UI element shows.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform)), RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		#region Public properties

		public virtual Color color { get; set; } = Color.white;

		public virtual bool raycastTarget { get; set; } = true;

		public RectTransform rectTransform => GetComponent<RectTransform>();

		public CanvasRenderer canvasRenderer => GetComponent<CanvasRenderer>();

		// The nearest Canvas up the hierarchy; an element outside any canvas gets one on its root, as Unity UI needs.
		public Canvas canvas
		{
			get
			{
				Transform root = transform;
				for (var t = transform; t != null; t = t.parent)
				{
					if (t.TryGetComponent(out Canvas found))
						return found;
					root = t;
				}
				return root.gameObject.AddComponent<Canvas>();
			}
		}

		#endregion

		#region Public methods

		public virtual void SetNativeSize()
		{
		}

		#endregion
	}
}
