/*
 * Shows frames per second in a UI Text, averaged over each half second of unscaled time so time
 * scaling doesn't skew it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Unity
{
	public class FPSDisplay : MonoBehaviour
	{
		#region Serialize fields

		[SerializeField] private Text _fpsText;

		#endregion

		#region Private fields

		private const float RefreshInterval = 0.5f;

		private float _elapsedTime;
		private int _framesCount;

		#endregion

		#region Public methods

		public virtual void SetState(bool isVisible)
		{
			_elapsedTime = 0f;
			_framesCount = 0;
			gameObject.SetActive(isVisible);
		}

		#endregion

		#region Private methods

		private void Update()
		{
			_elapsedTime += Time.unscaledDeltaTime;
			_framesCount++;

			if (_elapsedTime < RefreshInterval)
				return;

			// Example: 31 frames in 0.52 s give 59.6, shown as 60 FPS.
			var fps = _framesCount / _elapsedTime;

			if (_fpsText != null)
				_fpsText.text = $"{Mathf.RoundToInt(fps)} FPS";

			_elapsedTime = 0f;
			_framesCount = 0;
		}

		#endregion
	}
}
