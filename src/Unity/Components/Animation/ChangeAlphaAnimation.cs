/*
 * Pulses an Image's alpha between two limits each frame in Update while playing; Play starts the
 * cycle at the maximum end, and Stop leaves the image fully transparent whatever _minAlpha is.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Unity.Components.Animation

{
    public class ChangeAlphaAnimation : MonoBehaviour
    {
        [Range(0f, 1f)][SerializeField] private float _minAlpha;
        [Range(0f, 1f)][SerializeField] private float _maxAlpha = 1f;
        [Range(0f, 10f)][SerializeField] private float _timePhase = 1f;
        [SerializeField] private Image _image;

        private float _counterTime;
        private bool _isPlaying;
        
        public bool IsPlaying => _isPlaying;
        
        public void Play()
        {
            _counterTime = -_timePhase;
            _isPlaying = true;
        }

        public void Stop()
        {
            SetAlpha(0f);
            _isPlaying = false;
        }

        private void Update()
        {
            if (_isPlaying)
            {
                _counterTime += Time.deltaTime;
                if (_counterTime > _timePhase)
                {
                    // The counter runs from -_timePhase to _timePhase and wraps back by one full
                    // period; the absolute value below turns that sawtooth into a fade down and
                    // back up. With _timePhase 1, min 0 and max 1: counter -1 gives alpha 1, 0
                    // gives 0, and 1 gives 1 again.
                    _counterTime -= _timePhase * 2f;
                }

                float alpha = Mathf.Lerp(_minAlpha, _maxAlpha, Mathf.Abs(_counterTime / _timePhase));
                SetAlpha(alpha);
            }
        }

        private void SetAlpha(float alpha)
        {
            Color color = _image.color;
            color.a = alpha;
            _image.color = color;
        }
    }
}
