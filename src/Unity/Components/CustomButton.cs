/*
 * Extends the UI Button with a flag that stays true from a press on an interactable button until
 * the pointer is released.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Unity.Components
{
	public class CustomButton : Button, IPointerDownHandler, IPointerUpHandler
	{
		#region Properties

		public virtual bool IsButtonPressed { get; private set; }

		#endregion

		#region Pointer handlers

		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			base.OnPointerDown(eventData);
			IsButtonPressed = interactable;
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			base.OnPointerUp(eventData);
			IsButtonPressed = false;
		}

		#endregion
	}
}
