/*
 * Builds a PlayerSettingsData snapshot from SharedData and rebuilds it whenever SharedData raises
 * OnChange. Requests made through GetPlayerSettings before the first Load are queued. Load then
 * answers them with the fresh snapshot, and later requests are answered at once.
 */
using System;
using System.Collections.Generic;
using General.PlayerSettings.Data;
using General.PlayerSettings.Interfaces;
using GameCore.Shared;

namespace General.PlayerSettings.Controllers
{
    public class PlayerSettingsDataProvider : IPlayerSettingsDataProvider
    {
        private readonly SharedData _sharedData;
        /// <summary>
        /// Callbacks waiting for the first snapshot; Load empties this list.
        /// </summary>
        private readonly IList<Action<PlayerSettingsData>> _waiting;

        private PlayerSettingsData _data;

        public PlayerSettingsDataProvider(SharedData sharedData)
        {
            _sharedData = sharedData;
            _waiting = new List<Action<PlayerSettingsData>>();
        }

        public void Load()
        {
            // Removing before adding keeps a single subscription when Load runs more than once.
            _sharedData.OnChange -= Refresh;
            _sharedData.OnChange += Refresh;
            Refresh();

            // The queue is copied and cleared before the callbacks run, so a callback that calls
            // back into this class does not change the list being iterated.
            var waiting = new List<Action<PlayerSettingsData>>(_waiting);
            _waiting.Clear();
            foreach (var onLoaded in waiting)
                onLoaded(_data);
        }

        public void GetPlayerSettings(Action<PlayerSettingsData> onLoaded)
        {
            // After the first Load, _data is never null again, so only requests made before Load
            // are queued.
            if (_data == null)
                _waiting.Add(onLoaded);
            else
                onLoaded(_data);
        }

        public void Dispose()
        {
            _sharedData.OnChange -= Refresh;
            _waiting.Clear();
        }

        private void Refresh()
        {
            // A new instance is made on each change. Snapshots already handed out keep their old
            // values and are not updated.
            _data = new PlayerSettingsData
            {
                Nickname = _sharedData.PlayerNickname,
                SkinName = _sharedData.SkinName,
                MusicVolume = _sharedData.MusicVolume,
                SoundVolume = _sharedData.SoundVolume,
                PreferredRegion = _sharedData.PreferredRegion,
                ViewFilterPreset = _sharedData.ViewFilterPreset
            };
        }
    }
}
