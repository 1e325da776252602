/*
 * Handles the controls page of the settings window. Button events from the binder play a click and
 * report a window result to one subscriber, and the two layout buttons store the chosen UI layout
 * mode in shared data. After a layout change, the view is told which button to highlight and
 * analytics gets the old and new mode names. Show and Close only forward events to the view.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Shared;
using General.AnalyticsEvents.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;

namespace General.SettingsWindow.Controllers
{
    public class SettingsControlsController : ISettingsControlsController
    {
        private const string ClickSound = "click";

        private readonly IAudioController _audioController;
        private readonly SharedData _sharedData;
        private readonly IAnalyticsEvents _analytics;

        private IBinder<ESettingsControlsLogicUnit> _binder;
        /// <summary>
        /// Only one subscriber is kept: a later SubscribeWindowResult replaces the earlier one, and
        /// results are dropped until one is set.
        /// </summary>
        private Action<ESettingsControlsWindowResult> _onWindowResult;

        public SettingsControlsController
            (IAudioController audioController,
             SharedData sharedData,
             IAnalyticsEvents analytics)
        {
            _audioController = audioController;
            _sharedData = sharedData;
            _analytics = analytics;
        }

        public void BinderInitialize(IBinder<ESettingsControlsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsControlsLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.BackButtonPressed, BackButtonPressed);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.DefaultLayoutButtonPressed, DefaultLayoutButtonPressed);
            _binder.AddListenerObject(ESettingsControlsLogicUnit.AlternateLayoutButtonPressed, AlternateLayoutButtonPressed);
        }

        public void SubscribeWindowResult(Action<ESettingsControlsWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        public void OpenButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsControlsWindowResult.OnOpen);
        }

        public void BackButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsControlsWindowResult.OnBack);
        }

        public void CloseButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsControlsWindowResult.OnClose);
            // The settings-change event is sent after the subscriber has handled the close.
            _analytics.SendEventChangeSettings();
        }

        public void DefaultLayoutButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            // The old mode is read before overwriting so analytics can report both; the event is
            // still sent when the same button is pressed again, with old and new then equal.
            EGameUiLayoutMode oldValue = _sharedData.GameUiLayoutMode;
            _sharedData.GameUiLayoutMode = EGameUiLayoutMode.UiLayoutDefault;
            // Saving happens before the view is updated, so the stored mode already matches the
            // highlighted button.
            _sharedData.Save();
            _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, EGameUiLayoutMode.UiLayoutDefault);
            _analytics.AnalyticsChangeSettingsController.ChangeControls(oldValue.ToString(), _sharedData.GameUiLayoutMode.ToString());
        }

        public void AlternateLayoutButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            // Follows the same sequence as the default layout, only with the alternate mode.
            EGameUiLayoutMode oldValue = _sharedData.GameUiLayoutMode;
            _sharedData.GameUiLayoutMode = EGameUiLayoutMode.UiLayoutAlternate;
            _sharedData.Save();
            _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, EGameUiLayoutMode.UiLayoutAlternate);
            _analytics.AnalyticsChangeSettingsController.ChangeControls(oldValue.ToString(), _sharedData.GameUiLayoutMode.ToString());
        }

        public void Show()
        {
            // The page opens first, then the button for the stored mode is highlighted, so each
            // showing reflects the saved setting.
            _binder.InvokeEvent(ESettingsControlsLogicUnit.Show, null);
            _binder.InvokeEvent(ESettingsControlsLogicUnit.SelectButton, _sharedData.GameUiLayoutMode);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsControlsLogicUnit.Close, null);
        }

        public void Dispose()
        {
            // Only the result callback is dropped; the listeners registered on the binder stay as
            // they are.
            _onWindowResult = null;
        }
    }
}
