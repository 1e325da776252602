/*
 * Keeps the start button's alpha, oscillation and flashing animations running only while the
 * button is interactable. It polls the button's interactable flag each frame and starts or stops
 * all three animations when the flag changes.
 */
using Unity.Components.Animation;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.MainMenu.Views
{
    public class StartGameButtonAnimation : MonoBehaviour
    {
        [SerializeField]
        private Button _buttonStart = default;
        [SerializeField]
        private ChangeAlphaAnimation _alphaAnimation = default;
        [SerializeField]
        private OscillationAnimation _oscillationAnimation = default;
        [SerializeField]
        private FlashingColorAnimation _flashingAnimation = default;

        private bool _buttonState;

        private void Start()
        {
            // The assignment inside the condition records the initial state and plays at once if
            // the button starts enabled.
            if (_buttonState = _buttonStart.interactable)
            {
                Play();
            }
        }

        private void Update()
        {
            var state = _buttonStart.interactable;
            // Only changes act: false to true plays, true to false stops, and an unchanged state
            // does nothing.
            if (state && !_buttonState)
            {
                Play();
            }
            else if (!state && _buttonState)
            {
                Stop();
            }

            _buttonState = state;
        }

        private void Play()
        {
            _alphaAnimation.Play();
            _oscillationAnimation.Play();
            _flashingAnimation.Play();
        }

        private void Stop()
        {
            _alphaAnimation.Stop();
            _oscillationAnimation.Stop();
            _flashingAnimation.Stop();
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
