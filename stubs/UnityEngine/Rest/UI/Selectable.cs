// Stand-in for Unity's UnityEngine.UI.Selectable (not the real engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		#region Private fields

		private Graphic _targetGraphic;

		#endregion

		#region Public properties

		public bool interactable { get; set; } = true;

		public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

		public Graphic targetGraphic
		{
			get => _targetGraphic ?? (_targetGraphic = GetComponent<Image>());
			set => _targetGraphic = value;
		}

		public Image image
		{
			get => targetGraphic as Image;
			set => targetGraphic = value;
		}

		#endregion

		#region Public methods

		// Interactable unless a CanvasGroup above forbids it.
		public virtual bool IsInteractable()
		{
			if (!interactable)
				return false;

			for (var t = transform; t != null; t = t.parent)
			{
				if (!t.TryGetComponent(out CanvasGroup group))
					continue;
				if (!group.interactable)
					return false;
				if (group.ignoreParentGroups)
					break;
			}
			return true;
		}

		public virtual void Select()
		{
			if (EventSystem.current != null)
				EventSystem.current.SetSelectedGameObject(gameObject);
		}

		public virtual void OnPointerDown(PointerEventData eventData)
		{
			if (IsInteractable())
				Select();
		}

		/// <summary>
		/// Empty here; Unity's Selectable clears its pressed state and updates the color transition
		/// on pointer up.
		/// </summary>
		public virtual void OnPointerUp(PointerEventData eventData)
		{
		}

		#endregion
	}
}
