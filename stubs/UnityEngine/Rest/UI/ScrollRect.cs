// Stand-in for Unity's UnityEngine.UI.ScrollRect (not the real engine): a scroll position kept in step with its scrollbars.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class ScrollRect : UIBehaviour
	{
		#region Nested types

		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		#endregion

		#region Private fields

		private Vector2 _normalizedPosition;
		private Scrollbar _horizontalScrollbar;
		private Scrollbar _verticalScrollbar;

		#endregion

		#region Public properties

		public RectTransform content { get; set; }

		public RectTransform viewport { get; set; }

		public bool horizontal { get; set; } = true;

		public bool vertical { get; set; } = true;

		public Vector2 velocity { get; set; }

		public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

		public Scrollbar horizontalScrollbar
		{
			get => _horizontalScrollbar;
			set => Attach(ref _horizontalScrollbar, value, 0);
		}

		// A scroll view without one assigned gets a blank scrollbar child, as its prefab would hold.
		public Scrollbar verticalScrollbar
		{
			get
			{
				// When none is assigned, this getter creates and attaches a child scrollbar, so
				// reading it adds a GameObject. Unity's property simply returns null.
				if (_verticalScrollbar == null)
				{
					var child = new GameObject("Scrollbar Vertical");
					child.transform.SetParent(transform);
					verticalScrollbar = child.AddComponent<Scrollbar>();
				}
				return _verticalScrollbar;
			}
			set => Attach(ref _verticalScrollbar, value, 1);
		}

		public Vector2 normalizedPosition
		{
			// This is a stored value. Setting it never moves content, and it is not computed from
			// the content and viewport sizes as in Unity.
			get => _normalizedPosition;
			set
			{
				SetAxis(0, value.x);
				SetAxis(1, value.y);
			}
		}

		public float horizontalNormalizedPosition
		{
			get => _normalizedPosition.x;
			set => SetAxis(0, value);
		}

		public float verticalNormalizedPosition
		{
			get => _normalizedPosition.y;
			set => SetAxis(1, value);
		}

		#endregion

		#region Public methods

		public void StopMovement()
		{
			velocity = Vector2.zero;
		}

		#endregion

		#region Private methods

		private void Attach(ref Scrollbar field, Scrollbar scrollbar, int axis)
		{
			if (field != null)
				field.onValueChanged.RemoveListener(axis == 0 ? OnHorizontalScrollbar : OnVerticalScrollbar);

			field = scrollbar;
			if (scrollbar == null)
				return;

			scrollbar.SetValueWithoutNotify(axis == 0 ? _normalizedPosition.x : _normalizedPosition.y);
			scrollbar.onValueChanged.AddListener(axis == 0 ? OnHorizontalScrollbar : OnVerticalScrollbar);
		}

		private void OnHorizontalScrollbar(float value) => SetAxis(0, value);

		private void OnVerticalScrollbar(float value) => SetAxis(1, value);

		private void SetAxis(int axis, float value)
		{
			Vector2 position = _normalizedPosition;
			if ((axis == 0 ? position.x : position.y) == value)
				return;

			_normalizedPosition = axis == 0 ? new Vector2(value, position.y) : new Vector2(position.x, value);
			var scrollbar = axis == 0 ? _horizontalScrollbar : _verticalScrollbar;
			if (scrollbar != null)
				scrollbar.SetValueWithoutNotify(value);
			onValueChanged.Invoke(_normalizedPosition);
		}

		#endregion
	}
}
