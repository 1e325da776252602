// Stand-in for Unity's UnityEngine.UI.InputField (not the real engine): text with its edit events, typed by callers.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		#region Nested types

		public class OnChangeEvent : UnityEvent<string>
		{
		}

		public class SubmitEvent : UnityEvent<string>
		{
		}

		#endregion

		#region Private fields

		private string _text = string.Empty;
		private int _characterLimit;

		#endregion

		#region Public properties

		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

		public bool isFocused { get; private set; }

		public Text textComponent { get; set; }

		public int characterLimit
		{
			get => _characterLimit;
			set
			{
				_characterLimit = value < 0 ? 0 : value;
				text = _text;
			}
		}

		public string text
		{
			get => _text;
			set => SetText(value, true);
		}

		#endregion

		#region Public methods

		public void SetTextWithoutNotify(string input)
		{
			SetText(input, false);
		}

		public override void Select()
		{
			base.Select();
			ActivateInputField();
		}

		public void ActivateInputField()
		{
			// isFocused turns true at once here. In Unity, ActivateInputField only flags the
			// activation, and focus takes hold on the next update.
			if (IsActive() && IsInteractable())
				isFocused = true;
		}

		public void DeactivateInputField()
		{
			if (!isFocused)
				return;

			isFocused = false;
			onEndEdit.Invoke(_text);
		}

		#endregion

		#region Private methods

		private void SetText(string input, bool notify)
		{
			string value = input ?? string.Empty;
			if (_characterLimit > 0 && value.Length > _characterLimit)
				value = value.Substring(0, _characterLimit);
			if (value == _text)
				return;

			_text = value;
			if (textComponent != null)
				textComponent.text = value;
			if (notify)
				onValueChanged.Invoke(value);
		}

		#endregion
	}
}
