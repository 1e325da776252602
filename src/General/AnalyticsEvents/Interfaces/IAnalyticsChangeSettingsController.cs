/*
 * Records settings changes as old and new value pairs for nickname, language, server, controls,
 * volumes and quality, plus the current scene, and returns them as a parameter dictionary.
 */
using System.Collections.Generic;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsChangeSettingsController
    {
        bool WasChanged { get; }

        void ChangeNickname(string oldNick, string newNick);

        void ChangeLanguage(string oldLanguage, string newLanguage);

        void ChangeServer(string oldServer, string newServer);

        void ChangeControls(string oldControls, string newControls);

        /// <summary>
        /// Volumes are passed as floats, unlike the string-based settings above.
        /// </summary>
        void ChangeMusicVolume(float oldMusicVolume, float newMusicVolume);

        void ChangeSoundVolume(float oldSoundsVolume, float newSoundsVolume);

        void ChangeQualitySettings(string oldQualitySettings, string newQualitySettings);

        void SetCurrentScene(string currentScene);

        Dictionary<string, object> GetParameters();

        void Clear();
    }
}
