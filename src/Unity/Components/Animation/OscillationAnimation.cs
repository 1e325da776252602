/*
 * Pulses a transform's scale around the scale it had at Play, following a sine of elapsed time,
 * until Stop restores that scale.
 */
using UnityEngine;

namespace Unity.Components.Animation
{
    public class OscillationAnimation : MonoBehaviour
    {
        [Range(0f, 1f)][SerializeField] private float _amplitude = 0.05f;
        [Range(0.1f, 10f)][SerializeField] private float _period = 1f;

        private Vector3 _baseScale;
        private float _time;
        private bool _isPlaying;

        public virtual void Play()
        {
            if (_isPlaying)
                return;

            // Captured only when not already playing, so a repeated Play can't store a pulsed
            // scale as the base.
            _baseScale = transform.localScale;
            _time = 0f;
            _isPlaying = true;
        }

        public virtual void Stop()
        {
            if (!_isPlaying)
                return;

            transform.localScale = _baseScale;
            _isPlaying = false;
        }

        private void Update()
        {
            if (!_isPlaying)
                return;

            _time += Time.deltaTime;
            // Example: amplitude 0.05 and period 1 give a factor between 0.95 and 1.05, peaking at
            // 0.25 s.
            transform.localScale = _baseScale * (1f + _amplitude * Mathf.Sin(_time * 2f * Mathf.PI / _period));
        }
    }
}
