/*
 * Fades a CanvasGroup's alpha toward 1 or 0 at a constant rate. Each step comes from a
 * CustomUpdate call the owner must make every frame. Interactable and raycast blocking switch at
 * once when a fade begins. A null group is tolerated, and then nothing changes.
 */
using UnityEngine;

namespace Unity.Components
{
	public class CanvasGroupFader
	{
		#region Private fields

		private const float DefaultFadeSeconds = 0.25f;

		private readonly CanvasGroup _canvasGroup;

		private float _targetAlpha;
		private float _fadeSpeed;

		#endregion

		#region Public constructors

		public CanvasGroupFader(CanvasGroup canvasGroup)
		{
			_canvasGroup = canvasGroup;
			// Targets the current alpha so CustomUpdate does nothing until Show or Hide.
			_targetAlpha = canvasGroup != null ? canvasGroup.alpha : 0f;
		}

		#endregion

		#region Public methods

		public virtual void Show()
		{
			Show(DefaultFadeSeconds);
		}

		public virtual void Show(float timeFadeSecond)
		{
			FadeTo(1f, timeFadeSecond);
			SetInteractable(true);
		}

		public virtual void Hide()
		{
			FadeTo(0f, DefaultFadeSeconds);
			SetInteractable(false);
		}

		public virtual void CustomUpdate(float deltaTime)
		{
			if (_canvasGroup == null || Mathf.Approximately(_canvasGroup.alpha, _targetAlpha))
				return;

			_canvasGroup.alpha = Mathf.MoveTowards(_canvasGroup.alpha, _targetAlpha, _fadeSpeed * deltaTime);
		}

		#endregion

		#region Private methods

		private void FadeTo(float alpha, float seconds)
		{
			_targetAlpha = alpha;
			// Rate is alpha per second: 0.25 s gives 4, crossing 0 to 1 in 0.25 s. Zero or
			// negative seconds snap alpha at once.
			_fadeSpeed = seconds > 0f ? 1f / seconds : float.MaxValue;

			if (seconds <= 0f && _canvasGroup != null)
				_canvasGroup.alpha = alpha;
		}

		private void SetInteractable(bool state)
		{
			if (_canvasGroup == null)
				return;

			_canvasGroup.interactable = state;
			_canvasGroup.blocksRaycasts = state;
		}

		#endregion
	}
}
