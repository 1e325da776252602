/*
 * Runs the general settings page: music and sound volume, graphics quality and player nickname.
 * Changes arrive as binder events, are written to shared data and saved at once, and are reported
 * to analytics against baseline values held in fields. Initialize takes those baselines and pushes
 * the stored settings to the view, so BinderInitialize must run first. Open and close presses
 * report a window result to a single subscriber and refresh some of the baselines.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Login.Interfaces;
using GameCore.Shared;
using General.AnalyticsEvents.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using UnityEngine;

namespace General.SettingsWindow.Controllers
{
    public class SettingsGeneralController : ISettingsGeneralController
    {
        private const string ClickSound = "click";

        private readonly INicknameValidator _nicknameValidator;
        private readonly SharedData _sharedData;
        private readonly IAudioController _audioController;
        private readonly IAnalyticsEvents _analyticsEvents;

        private IBinder<ESettingsGeneralLogicUnit> _binder;
        private Action<ESettingsGeneralWindowResult> _onWindowResult;
        /// <summary>
        /// These are the analytics baselines. The nickname is refreshed on Initialize and on close,
        /// the volumes on Initialize and on open, so each report compares against the value at that
        /// point rather than the previous change.
        /// </summary>
        private string _oldNicknameForAnalytics;
        private float _oldSoundsVolumeForAnalytics;
        private float _oldMusicVolumeForAnalytics;

        public SettingsGeneralController
        (INicknameValidator nicknameValidator,
         IAudioController audioController,
         SharedData sharedData,
         IAnalyticsEvents analyticsEvents)
        {
            _nicknameValidator = nicknameValidator;
            _sharedData = sharedData;
            _audioController = audioController;
            _analyticsEvents = analyticsEvents;
        }

        public void BinderInitialize(IBinder<ESettingsGeneralLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.OpenButtonPressed, OpenButtonPressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeNicknamePressed, ChangeNicknamePressed);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeMusicVolume, OnChangeMusicVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.ChangeSoundsVolume, OnChangeSoundsVolume);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.OnChangeQuality, OnChangeQuality);
            _binder.AddListenerObject(ESettingsGeneralLogicUnit.EndEditNickname, EndEditNickname);
        }

        public void Initialize()
        {
            _oldNicknameForAnalytics = _sharedData.PlayerNickname;
            _oldMusicVolumeForAnalytics = _sharedData.MusicVolume;
            _oldSoundsVolumeForAnalytics = _sharedData.SoundVolume;
            SetMusicVolume(_sharedData.MusicVolume);
            SetSoundsVolume(_sharedData.SoundVolume);
            // Quality is restored before the nickname is shown; this step may also write and save
            // shared data when no quality name was stored.
            RecoveryQualitySettings(_sharedData.QualitySettings);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, _sharedData.PlayerNickname);
        }

        public void SubscribeWindowResult(Action<ESettingsGeneralWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        private void OnChangeSoundsVolume(object someObject)
        {
            // The slider value is rounded to two decimals before it is stored, for example 0.456
            // becomes 0.46; a payload that is not a boxed float throws at the cast.
            _sharedData.SoundVolume = (float) Math.Round((float) someObject, 2);
            _sharedData.Save();
            // Sent on every change, each time against the baseline from Initialize or the last
            // open, not the previous value.
            _analyticsEvents.AnalyticsChangeSettingsController.ChangeSoundVolume(_oldSoundsVolumeForAnalytics, _sharedData.SoundVolume);
        }

        private void OnChangeMusicVolume(object someObject)
        {
            _sharedData.MusicVolume = (float) Math.Round((float) someObject, 2);
            _sharedData.Save();
            _analyticsEvents.AnalyticsChangeSettingsController.ChangeMusicVolume(_oldMusicVolumeForAnalytics, _sharedData.MusicVolume);
        }

        private void OnChangeQuality(object someObject)
        {
            int value = (int) someObject;

            // Indices outside the quality list are ignored; with six levels, 0 to 5 are accepted
            // and 6 is not.
            if ((value > -1) && (value < QualitySettings.names.Length))
            {
                string settingName = QualitySettings.names[value];

                // Choosing the level already stored does nothing, so there is no analytics event
                // and no save.
                if (settingName != _sharedData.QualitySettings)
                {
                    // Analytics gets the stored name before it is overwritten, so both the old and
                    // new names are reported.
                    _analyticsEvents.AnalyticsChangeSettingsController.ChangeQualitySettings(_sharedData.QualitySettings, settingName);
                    _sharedData.QualitySettings = settingName;
                    _sharedData.Save();
                    QualitySettings.SetQualityLevel(value);
                }
            }
        }

        private void RecoveryQualitySettings(string qualitySettings)
        {
            // With no stored name, the current engine level's name is stored as the setting and
            // the level is left unchanged.
            if (string.IsNullOrEmpty(qualitySettings))
            {
                _sharedData.QualitySettings = QualitySettings.names[QualitySettings.GetQualityLevel()];
                _sharedData.Save();
            }
            else
            {
                int qualityLevelIndex = Array.IndexOf(QualitySettings.names, qualitySettings);

                // An unknown stored name leaves the engine's current level in place and keeps the
                // stored name as it is.
                if (qualityLevelIndex > -1)
                {
                    QualitySettings.SetQualityLevel(qualityLevelIndex);
                }
            }

            // The view gets the highest valid index, for example 5 for six levels, and then the
            // level now in effect.
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetQualityLevelMax, QualitySettings.names.Length - 1);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetQualityLevel, QualitySettings.GetQualityLevel());
        }

        private void ChangeNicknamePressed(object someObject)
        {
            string newNickname = (string) someObject;

            // Pressing change with the same nickname only refocuses the input field and does not
            // validate again.
            if (_sharedData.PlayerNickname == newNickname)
            {
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetFocusInputField, null);
            }
            else
            {
                ChangeNickname(newNickname);
            }
        }

        private void EndEditNickname(object someObject)
        {
            // A payload that is not a string reaches the validator as null.
            ChangeNickname(someObject as string);
        }

        private void ChangeNickname(string nickname)
        {
            if (!_nicknameValidator.Validate(nickname, out string nicknameErrorText))
            {
                // On rejection, the error text is shown and the input is reset to the stored
                // nickname, which stays unchanged.
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, nicknameErrorText);
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, _sharedData.PlayerNickname);
            }
            else
            {
                // The error text is cleared and the accepted nickname is saved before analytics
                // reports it against the baseline.
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, string.Empty);
                _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameInputText, nickname);
                _sharedData.PlayerNickname = nickname;
                _sharedData.Save();
                _analyticsEvents.AnalyticsChangeSettingsController.ChangeNickname(_oldNicknameForAnalytics, nickname);
            }

            // The click plays whether or not the nickname was accepted.
            _audioController.AudioController2D.PlayOneSound(ClickSound);
        }

        public void SetSoundsVolume(float value)
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeSoundsVolume, value);
        }

        public void SetMusicVolume(float value)
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.ChangeMusicVolume, value);
        }

        private void OpenButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsGeneralWindowResult.OnOpen);
            // The volume baselines are refreshed after the subscriber is told about the open.
            _oldMusicVolumeForAnalytics = _sharedData.MusicVolume;
            _oldSoundsVolumeForAnalytics = _sharedData.SoundVolume;
        }

        private void CloseButtonPressed(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _onWindowResult?.Invoke(ESettingsGeneralWindowResult.OnClose);
            _analyticsEvents.SendEventChangeSettings();
            // The nickname baseline moves to the saved nickname only after the settings event is
            // sent.
            _oldNicknameForAnalytics = _sharedData.PlayerNickname;
        }

        public void Show()
        {
            // Any previous error text is cleared before the Open event is sent.
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.SetNicknameErrorText, string.Empty);
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESettingsGeneralLogicUnit.Close, null);
        }

        public void Dispose()
        {
            // Only the result callback is cleared; the binder listeners stay registered.
            _onWindowResult = null;
        }
    }
}
