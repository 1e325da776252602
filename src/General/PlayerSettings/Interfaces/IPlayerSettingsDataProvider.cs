/*
 * Has Load plus a callback-based getter, so settings arrive through the onLoaded delegate rather
 * than as a return value.
 */
using System;
using General.PlayerSettings.Data;

namespace General.PlayerSettings.Interfaces
{
    #region

    #endregion

    public interface IPlayerSettingsDataProvider : IDisposable
    {
        void Load();

        void GetPlayerSettings(Action<PlayerSettingsData> onLoaded);
    }
}
