/*
 * Turns pointer drags on this UI element into values of two cross-platform virtual axes, by
 * default Mouse X and Mouse Y. Drag deltas are summed between frames. Each Update while pressed
 * pushes the sum times sensitivity and clears it, so the axes carry per-frame movement. Enabling
 * registers the axes and replaces any of the same name. Releasing or disabling zeroes them, and
 * disabling also unregisters them.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityStandardAssets.CrossPlatformInput;

namespace Unity
{
	public class TouchControll : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
	{
		#region Serialize fields

		[SerializeField] private string _horizontalAxisName = "Mouse X";
		[SerializeField] private string _verticalAxisName = "Mouse Y";
		[SerializeField] private float _sensitivity = 0.1f;

		#endregion

		#region Private fields

		private CrossPlatformInputManager.VirtualAxis _horizontalAxis;
		private CrossPlatformInputManager.VirtualAxis _verticalAxis;
		private Vector2 _dragDelta;
		private bool _isPressed;

		#endregion

		#region Pointer handlers

		public void OnPointerDown(PointerEventData eventData)
		{
			_dragDelta = Vector2.zero;
			_isPressed = true;
		}

		public void OnDrag(PointerEventData eventData)
		{
			_dragDelta += eventData.delta;
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			_dragDelta = Vector2.zero;
			_isPressed = false;
			// Needed because Update skips unpressed frames, so without this the axes would keep
			// the last drag value.
			UpdateAxes(Vector2.zero);
		}

		#endregion

		#region Private methods

		private void OnEnable()
		{
			_horizontalAxis = RegisterAxis(_horizontalAxisName);
			_verticalAxis = RegisterAxis(_verticalAxisName);
		}

		private void OnDisable()
		{
			_isPressed = false;
			UpdateAxes(Vector2.zero);
			CrossPlatformInputManager.UnRegisterVirtualAxis(_horizontalAxisName);
			CrossPlatformInputManager.UnRegisterVirtualAxis(_verticalAxisName);
		}

		private void Update()
		{
			if (!_isPressed)
				return;

			// Example: 40 pixels of drag in one frame at sensitivity 0.1 give an axis value of 4.
			UpdateAxes(_dragDelta * _sensitivity);
			_dragDelta = Vector2.zero;
		}

		private void UpdateAxes(Vector2 value)
		{
			_horizontalAxis?.Update(value.x);
			_verticalAxis?.Update(value.y);
		}

		private static CrossPlatformInputManager.VirtualAxis RegisterAxis(string axisName)
		{
			if (CrossPlatformInputManager.AxisExists(axisName))
				CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);

			var axis = new CrossPlatformInputManager.VirtualAxis(axisName);
			CrossPlatformInputManager.RegisterVirtualAxis(axis);
			return axis;
		}

		#endregion
	}
}
