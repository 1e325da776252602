// Stand-in for Unity's UnityEngine.UI.Slider (not the real engine).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		#region Nested types

		public class SliderEvent : UnityEvent<float>
		{
		}

		#endregion

		#region Private fields

		private float _value;
		private float _minValue;
		private float _maxValue = 1f;
		private bool _wholeNumbers;

		#endregion

		#region Public properties

		public SliderEvent onValueChanged { get; set; } = new SliderEvent();

		public float minValue
		{
			get => _minValue;
			set
			{
				_minValue = value;
				Set(_value, true);
			}
		}

		public float maxValue
		{
			get => _maxValue;
			set
			{
				_maxValue = value;
				Set(_value, true);
			}
		}

		public bool wholeNumbers
		{
			get => _wholeNumbers;
			set
			{
				_wholeNumbers = value;
				Set(_value, true);
			}
		}

		public virtual float value
		{
			get => _wholeNumbers ? (float)Math.Round(_value) : _value;
			set => Set(value, true);
		}

		public float normalizedValue
		{
			get => Math.Abs(_maxValue - _minValue) < 1e-6f ? 0f : Math.Clamp((value - _minValue) / (_maxValue - _minValue), 0f, 1f);
			set => this.value = _minValue + (_maxValue - _minValue) * Math.Clamp(value, 0f, 1f);
		}

		#endregion

		#region Public methods

		public virtual void SetValueWithoutNotify(float input)
		{
			Set(input, false);
		}

		#endregion

		#region Private methods

		private void Set(float input, bool notify)
		{
			float clamped = Math.Clamp(input, Math.Min(_minValue, _maxValue), Math.Max(_minValue, _maxValue));
			if (_wholeNumbers)
				clamped = (float)Math.Round(clamped);
			if (clamped == _value)
				return;

			// Unlike Unity's Slider, no fill or handle rect is moved when the value changes.
			_value = clamped;
			if (notify)
				onValueChanged.Invoke(clamped);
		}

		#endregion
	}
}
