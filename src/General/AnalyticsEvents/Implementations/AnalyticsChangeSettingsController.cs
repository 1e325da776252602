/*
 * Collects the old and new value of each setting in one data object and turns them into a
 * "change_settings" payload that contains only the settings whose values differ. Each Change* call
 * overwrites both halves of its pair, so only the last call counts. For example, setting language
 * A→B and then B→A leaves equal values and omits the language entries. AnalyticsEvents reads
 * WasChanged, calls GetParameters, then Clear, which swaps in a fresh data object.
 */
using System.Collections.Generic;
using General.AnalyticsEvents.Interfaces;
using JetBrains.Annotations;

namespace General.AnalyticsEvents.Implementations
{
    [UsedImplicitly]
    public class AnalyticsChangeSettingsController : IAnalyticsChangeSettingsController
    {
        private string _currentScene;
        
        private AnalyticsChangeSettingsData _data;
        
        /// <summary>
        /// WasChanged is computed by the data object, not by the comparisons in GetParameters, so
        /// the two can be evaluated separately.
        /// </summary>
        public bool WasChanged => _data.WasChanged;

        public AnalyticsChangeSettingsController()
        {
            _data = new AnalyticsChangeSettingsData();
        }
        
        public void ChangeNickname(string oldNick, string newNick)
        {
            _data.OldNick = oldNick;
            _data.NewNick = newNick;
        }

        public void ChangeLanguage(string oldLanguage, string newLanguage)
        {
            _data.OldLanguage = oldLanguage;
            _data.NewLanguage = newLanguage;
        }

        public void ChangeServer(string oldServer, string newServer)
        {
            _data.OldServer = oldServer;
            _data.NewServer = newServer;
        }

        public void ChangeControls(string oldControls, string newControls)
        {
            _data.OldControls = oldControls;
            _data.NewControls = newControls;
        }

        public void ChangeMusicVolume(float oldMusicVolume, float newMusicVolume)
        {
            _data.OldMusicVolume = oldMusicVolume;
            _data.NewMusicVolume = newMusicVolume;
        }

        public void ChangeSoundVolume(float oldSoundsVolume, float newSoundsVolume)
        {
            _data.OldSoundsVolume = oldSoundsVolume;
            _data.NewSoundsVolume = newSoundsVolume;
        }
        public void ChangeQualitySettings(string oldQualitySettings, string newQualitySettings)
        {
            _data.OldQualitySettings = oldQualitySettings;
            _data.NewQualitySettings = newQualitySettings;
        }

        public void SetCurrentScene(string currentScene)
        {
            _currentScene = currentScene;
        }
        
        public Dictionary<string, object> GetParameters()
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();

            // String != compares values, so a pair set with equal text is omitted. For example,
            // nickname "Bob"→"Bob" adds nothing, while "Bob"→"Ann" adds old_name and new_name.
            if (_data.OldNick != _data.NewNick)
            {
                parameters["old_name"] = _data.OldNick;
                parameters["new_name"] = _data.NewNick;
            }

            if (_data.OldLanguage != _data.NewLanguage)
            {
                parameters["old_language"] = _data.OldLanguage;
                parameters["new_language"] = _data.NewLanguage;
            }

            if (_data.OldServer != _data.NewServer)
            {
                parameters["old_server"] = _data.OldServer;
                parameters["new_server"] = _data.NewServer;
            }

            if (_data.OldControls != _data.NewControls)
            {
                parameters["old_control"] = _data.OldControls;
                parameters["new_control"] = _data.NewControls;
            }

            // Volume changes are logged only as a true flag, without the values. Float inequality
            // is exact, so 0.5 → 0.5000001 counts as a change.
            if (_data.OldMusicVolume != _data.NewMusicVolume)
            {
                parameters["music_volume"] = true;
            }

            if (_data.OldSoundsVolume != _data.NewSoundsVolume)
            {
                parameters["sound_volume"] = true;
            }

            if (_data.OldQualitySettings != _data.NewQualitySettings)
            {
                parameters["old_quality_settings"] = _data.OldQualitySettings;
                parameters["new_quality_settings"] = _data.NewQualitySettings;
            }
            
            // source is always present, even when no setting differs, and is null until
            // SetCurrentScene has been called.
            parameters["source"] = _currentScene;

            return parameters;
        }

        public void Clear()
        {
            // A fresh instance resets every pair together; the stored scene in _currentScene is
            // kept.
            _data = new AnalyticsChangeSettingsData();
        }
    }
}
