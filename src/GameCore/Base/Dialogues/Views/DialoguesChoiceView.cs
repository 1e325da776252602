/*
 * Shows one dialogue answer with a typewriter effect and reports the click. SetChoiceAnswer stops
 * any running typing, clears the text and disables the button. A coroutine then waits for the
 * delay, reveals one more character every deltaTime, and enables the button once the whole text is
 * shown. Clicks raise OnClick with the current choice, and Clear empties the view so that later
 * clicks do nothing.
 */
using System;
using System.Collections;
using GameCore.Base.Dialogues.Datas;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Base.Dialogues.Views
{
    public class DialoguesChoiceView : MonoBehaviour
    {
    #pragma warning disable 0649
        [SerializeField] private Text _textChoice;
        [SerializeField] private Button _button;
    #pragma warning restore 0649

        private ChoiceData _choiceData;
        private Coroutine _coroutine;

        public event Action<ChoiceData> OnClick;

        private void Awake()
        {
            // Added in Awake and removed in OnDestroy, so the listener lives as long as the
            // object.
            _button.onClick.AddListener(Click);
        }

        public void SetActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        public void SetChoiceAnswer(ChoiceData choiceData, float deltaTime, float delay)
        {
            StopTyping();
            _choiceData = choiceData;
            _textChoice.text = string.Empty;
            _button.interactable = false;
            // Unity cannot start a coroutine on an inactive GameObject, so SetActive(true) must
            // come first.
            _coroutine = StartCoroutine(TypeText(choiceData.Text, deltaTime, delay));
        }

        public void Clear()
        {
            StopTyping();
            _choiceData = null;
            _textChoice.text = string.Empty;
            _button.interactable = false;
        }

        private IEnumerator TypeText(string text, float deltaTime, float delay)
        {
            yield return new WaitForSeconds(delay);

            WaitForSeconds oneSymbolDelay = new WaitForSeconds(deltaTime);
            // Example: Yes with delay 0.5 shows Y at 0.5s and Ye one deltaTime later, then Yes
            // with the enabled button after another deltaTime; the loop stops one character short
            // and the line after it writes the full text.
            for (int length = 1; length < text.Length; length++)
            {
                _textChoice.text = text.Substring(0, length);
                yield return oneSymbolDelay;
            }

            _textChoice.text = text;
            _button.interactable = true;
            _coroutine = null;
        }

        private void StopTyping()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }

        private void Click()
        {
            // This is null after Clear, so a click at that point raises nothing.
            if (_choiceData != null)
            {
                OnClick?.Invoke(_choiceData);
            }
        }

        private void OnDestroy()
        {
            _button.onClick.RemoveListener(Click);
        }
    }
}
