/*
 * Displays a minutes:seconds timer. When animation is on, each text update starts a one-second
 * effect: an overlay copy scales up and fades out, and the main text fades from the alert colour
 * to the default. From level 2 the main text also jitters around its resting position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.GameRound.Views
{
    public class GameTimeView : MonoBehaviour
    {
        /// <summary>
        /// Length in seconds of the effect started by each SetText call.
        /// </summary>
        private const float DurationTimeAnimation = 1;

        [SerializeField] private Text _timerText;
        /// <summary>
        /// Overlay copy of the timer text that scales up and fades during the effect.
        /// </summary>
        [SerializeField] private Text _timerTextAnim;

        [Header("Animation settings")]
        [SerializeField] private Color _colorDefault = Color.white;
        [SerializeField] private Color _colorAnim = Color.red;
        [SerializeField, Range(0, 5)] private float _animateScale = 1.5f;
        [SerializeField, Range(0, 15)] private float maxVibrationAmplitude = 3;

        private bool _animationState = false;
        private bool _vibrationState = false;

        private Vector3 _localPosition;
        private Vector3 _scaleTextDefault;
        private Vector3 _scaleTextAnim;

        public void SetAnimationLevel(int level)
        {
            // Level 0 turns effects off, level 1 enables the pulse, and level 2 or above adds the
            // jitter.
            _animationState = level > 0;
            _vibrationState = level > 1;

            var enableState = _animationState;
            _timerTextAnim.enabled = enableState;
            if (enableState)
            {
                // Copies the current text so the overlay matches as soon as it is shown.
                _timerTextAnim.text = _timerText.text;
            }
        }

        public void SetText(int minutes, int secundes)
        {
            // Seconds are zero-padded, so 2 minutes and 5 seconds show as "2:05".
            _timerText.text = $"{minutes}:{secundes:00}";

            // StartCoroutine needs an active object. Each call starts its own effect, and a
            // running effect exits early once the animation state turns off.
            if (_animationState && gameObject.activeInHierarchy)
            {
                _timerTextAnim.text = _timerText.text;
                StartCoroutine(TextAnimator(DurationTimeAnimation));
            }
        }

        /// <summary>
        /// Caches the resting position and scales that the effect interpolates between and restores
        /// to.
        /// </summary>
        private void Start()
        {
            _scaleTextDefault = Vector3.one;
            _scaleTextAnim = Vector3.one * _animateScale;
            _localPosition = _timerText.transform.localPosition;
        }

        private void OnEnable()
        {
            // The overlay starts invisible each time the view is enabled.
            _timerTextAnim.canvasRenderer.SetAlpha(0);
        }

        private IEnumerator TextAnimator(float duration)
        {
            // Starting at minus one frame makes the first pass use progress 0.
            var counterTime = -Time.deltaTime;

            while (_animationState && (counterTime += Time.deltaTime) < duration)
            {
                // Progress runs from 0 to 1, and the overlay alpha is the squared remainder, so it
                // is 0.25 at the halfway point.
                var deltaColor = counterTime / duration;
                var deltaAlpha = 1f - deltaColor;

                var currentColor = Color.Lerp(_colorAnim, _colorDefault, deltaColor);
                _timerText.color = currentColor;
                _timerTextAnim.canvasRenderer.SetColor(currentColor);
                _timerTextAnim.canvasRenderer.SetAlpha(deltaAlpha * deltaAlpha);
                
                // The overlay grows from normal size to _animateScale, for example to 1.5.
                _timerTextAnim.transform.localScale = Vector3.Lerp(_scaleTextDefault, _scaleTextAnim, deltaColor);

                if (_vibrationState)
                {
                    // Jitter strength falls with the remaining fraction, so it fades to nothing by
                    // the end.
                    _timerText.transform.localPosition = GetShiftLocalPosition(deltaAlpha);
                }

                yield return null;
            }

            // The original position is restored whether the loop ended by time or because
            // animation was turned off.
            _timerText.transform.localPosition = _localPosition;
        }

        private Vector3 GetShiftLocalPosition(float interpolator)
        {
            // An amplitude of 3 with interpolator 0.5 gives shifts in [-1.5, 1.5] on each axis.
            var destAmplitude = maxVibrationAmplitude * interpolator;
            var shiftX = Random.Range(-destAmplitude, destAmplitude);
            var shiftY = Random.Range(-destAmplitude, destAmplitude);

            return new Vector3(_localPosition.x + shiftX, _localPosition.y + shiftY, _localPosition.z);
        }
    }
}
