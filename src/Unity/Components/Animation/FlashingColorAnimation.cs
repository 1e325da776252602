/*
 * Flashes a set of CanvasRenderers. After an initial delay, each cycle jumps to the flash color,
 * fades back to the default over _timeFlashing, then waits _pauseBetweenAnimation before repeating
 * until stopped. Play restarts the sequence from the delay, and Stop halts it and sets the default
 * color.
 */
using System.Collections;
using UnityEngine;

namespace Unity.Components.Animation
{
    public class FlashingColorAnimation : MonoBehaviour
    {
        [HeaderAttribute("Color settings")]
        [SerializeField] private Color colorFlash = Color.red;
        [SerializeField] private Color colorDefault = Color.white;

        [HeaderAttribute("Setting the duration")]
        [Range(0f, 25f)][SerializeField] private float _timeFlashing = 1f;
        [Range(0f, 25f)][SerializeField] private float _pauseBeforeAnimation = 0.5f;
        [Range(0f, 25f)][SerializeField] private float _pauseBetweenAnimation = 2.5f;

        [SerializeField] private CanvasRenderer[] canvasRenderer;
        private bool isPlaying;
        private Coroutine coroutineAnimation;

        public void Play()
        {
            // Stopping the running sequence first keeps two loops from writing colors at once when
            // Play is called repeatedly.
            if (coroutineAnimation != null)
                StopCoroutine(coroutineAnimation);

            isPlaying = true;
            coroutineAnimation = StartCoroutine(PlayAnimation());
        }
        
        public void Stop()
        {
            isPlaying = false;
            if (coroutineAnimation != null)
            {
                StopCoroutine(coroutineAnimation);
                coroutineAnimation = null;
            }

            SetColor(colorDefault);
        }

        private IEnumerator PlayAnimation()
        {
            // Created once and reused by every cycle, because the pause length is read only here;
            // a changed _pauseBetweenAnimation takes effect on the next Play.
            var yieldPause = new WaitForSeconds(_pauseBetweenAnimation);
            yield return new WaitForSeconds(_pauseBeforeAnimation);
            while (isPlaying)
            {
                yield return StartCoroutine(ColorAnimationCoroutine());
                yield return yieldPause;
            }
        }

        private IEnumerator ColorAnimationCoroutine()
        {
            float counterTime = 0f;
            // The isPlaying check ends the fade on the next frame after Stop. The check after the
            // loop then leaves the default color that Stop already set.
            while (isPlaying && counterTime < _timeFlashing)
            {
                counterTime += Time.deltaTime;
                SetColor(Color.Lerp(colorFlash, colorDefault, counterTime / _timeFlashing));
                yield return null;
            }
            
            if(isPlaying)
                SetColor(colorDefault);
        }

        private void SetColor(Color color)
        {
            for (int i = 0; i < canvasRenderer.Length; i++)
            {
                canvasRenderer[i].SetColor(color);
            }
        }
    }
}
