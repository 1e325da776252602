// Stand-in for Unity's UnityEngine.UI.Scrollbar (not the real engine).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float>
		{
		}

		private float _value;
		private float _size = 0.2f;

		public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();

		public float value
		{
			// Returns the stored value as is; Unity's Scrollbar also snaps it to numberOfSteps,
			// which this stub lacks.
			get => _value;
			set => Set(value, true);
		}

		public float size
		{
			get => _size;
			set => _size = Math.Clamp(value, 0f, 1f);
		}

		public virtual void SetValueWithoutNotify(float input)
		{
			Set(input, false);
		}

		private void Set(float input, bool notify)
		{
			float clamped = Math.Clamp(input, 0f, 1f);
			if (clamped == _value)
				return;

			_value = clamped;
			if (notify)
				onValueChanged.Invoke(clamped);
		}
	}
}
