// Stand-in for Unity's UnityEngine.UI.Button (not the real engine): a tap is onClick.Invoke() or OnPointerClick.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// A null eventData counts as a left click here, while Unity reads its button and
			// throws.
			if (eventData != null && eventData.button != PointerEventData.InputButton.Left)
				return;

			if (IsActive() && IsInteractable())
				onClick.Invoke();
		}
	}
}
