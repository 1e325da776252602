/*
 * Player profile and settings kept across sessions, with defaults for volumes, region, layout mode
 * and league on a new instance. Save hands the object to an action that the loader injects, then
 * raises OnChange. Listeners are therefore told on every Save call, even when no save action has
 * been set.
 */
using System;
using GameCore.Game.Common.Enums;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;

namespace GameCore.Shared
{
    public class SharedData
    {
        private Action<SharedData> _save;

        public event Action OnChange;

        public string PlayerNickname { get; set; }
        public int PlayerDangerPublic { get; set; }
        public int PlayerDangerInternal { get; set; }
        public string SkinName { get; set; }
        public float MusicVolume { get; set; } = 1f;
        public float SoundVolume { get; set; } = 1f;
        public CloudRegionCode PreferredRegion { get; set; } = CloudRegionCode.none;
        public EGameUiLayoutMode GameUiLayoutMode { get; set; } = EGameUiLayoutMode.UiLayoutDefault;
        public string QualitySettings { get; set; }
        public int ViewFilterPreset { get; set; }
        public int GamesCount { get; set; }
        public int Kills { get; set; }
        public int Deaths { get; set; }
        public ELeagueType MaxLeague { get; set; } = ELeagueType.NoLeagueYet;

        internal void SetSaveAction(Action<SharedData> save)
        {
            _save = save;
        }

        public void Save()
        {
            // Persisting comes before notifying, so OnChange handlers see data that is already
            // stored.
            _save?.Invoke(this);
            OnChange?.Invoke();
        }
    }
}
