/*
 * Runs the language page of the settings window. A language button press applies the chosen
 * language through the translator, highlights the language the translator then reports, and sends
 * the old and new language names to analytics. Open, back and close presses play a click and
 * report a window result to one subscriber, and close also sends a settings-change event.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;

namespace General.SettingsWindow.Controllers
{
    public class SettingsLanguageController : ISettingsLanguageController
    {
        private const string ClickSoundName = "click";

        private readonly IAudioController _audioController;
        private readonly ITranslator _translator;
        private readonly IAnalyticsEvents _analytics;

        private IBinder<ESettingsLanguageLogicUnit> _binder;
        private Action<ESettingsLanguageWindowResult> _onWindowResult;

        public SettingsLanguageController
        (IAudioController audioController,
         ITranslator translator,
         IAnalyticsEvents analytics)
        {
            _audioController = audioController;
            _translator = translator;
            _analytics = analytics;
        }

        public void BinderInitialize(IBinder<ESettingsLanguageLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsLanguageLogicUnit.LanguageButtonPressed, LanguageButtonPressed);
        }

        public void SubscribeWindowResult(Action<ESettingsLanguageWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        private void LanguageButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            var oldLanguage = _translator.CurrentLanguage;
            // The payload must be a boxed SystemLanguage; any other type throws at the cast.
            _translator.SetLanguage((UnityEngine.SystemLanguage) someObject);
            // The highlight uses the translator's current language read back after the call, not
            // the requested value, so the view shows what the translator holds.
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.SelectLanguage, _translator.CurrentLanguage);
            // The old language is captured before SetLanguage so both names can be reported; they
            // can be equal when the same language is pressed again.
            _analytics.AnalyticsChangeSettingsController.ChangeLanguage(oldLanguage.ToString(), _translator.CurrentLanguage.ToString());
        }

        private void OpenButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _onWindowResult?.Invoke(ESettingsLanguageWindowResult.OnOpen);
        }

        private void BackButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _onWindowResult?.Invoke(ESettingsLanguageWindowResult.OnBack);
        }

        private void CloseButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _onWindowResult?.Invoke(ESettingsLanguageWindowResult.OnClose);
            _analytics.SendEventChangeSettings();
        }

        public void Show()
        {
            // The current language is highlighted before the Open event is sent.
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.SelectLanguage, _translator.CurrentLanguage);
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsLanguageLogicUnit.Close, null);
        }

        public void Dispose()
        {
            // Clearing the callback stops further results from reaching the subscriber; binder
            // listeners are not removed.
            _onWindowResult = null;
        }
    }
}
