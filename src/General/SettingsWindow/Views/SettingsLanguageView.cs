/*
 * Drives the language settings panel only through a binder keyed by ESettingsLanguageLogicUnit.
 * Logic-side events Open, Close and SelectLanguage are routed to local handlers, and button clicks
 * are sent back as events. The open, back and close buttons send a null payload, while the two
 * language buttons send the chosen SystemLanguage. The panel is shown and hidden by toggling its
 * CanvasGroup, so the GameObject stays active and its listeners stay registered. BinderInitialize
 * must run before any click, because every click lambda reads _binder.
 */
using Engine.LBV.Interfaces;
using General.SettingsWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.SettingsWindow.Views
{
    public class SettingsLanguageView : MonoBehaviour, IView<ESettingsLanguageLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;
        [SerializeField] private Button _openButton;
        [SerializeField] private Button _backButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _englishButton;
        [SerializeField] private Button _russianButton;

        private IBinder<ESettingsLanguageLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESettingsLanguageLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESettingsLanguageLogicUnit.Open, Open);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.Close, Close);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.SelectLanguage, SelectLanguage);

            _openButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.OpenButtonPressed, null));
            _backButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.BackButtonPressed, null));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.CloseButtonPressed, null));

            _englishButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.LanguageButtonPressed, SystemLanguage.English));
            _russianButton.onClick.AddListener(() => _binder.InvokeEvent(ESettingsLanguageLogicUnit.LanguageButtonPressed, SystemLanguage.Russian));
        }

        /// <summary>
        /// The payload must be a boxed SystemLanguage, or the cast throws. The button for the
        /// current language is disabled and the other one is enabled. For example, Russian disables
        /// only the Russian button, and any other language leaves both clickable.
        /// </summary>
        private void SelectLanguage(object someObject)
        {
            var currenLanguage = (SystemLanguage)someObject;

            _russianButton.interactable = !(currenLanguage == SystemLanguage.Russian);
            _englishButton.interactable = !(currenLanguage == SystemLanguage.English);
        }

        private void Open(object someObject)
        {
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
            _canvasGroup.alpha = 1f;
        }

        private void Close(object someObject)
        {
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
            _canvasGroup.alpha = 0f;
        }

        public void OnDestroy()
        {
            if (_binder == null)
                return;

            _binder.Dispose();
        }
    }
}
