/*
 * Records a pending "battle_finish" or "video_ads_watch" analytics event in secure player prefs
 * when the app is paused. It sends that event on the next Initialize if more than five seconds
 * have passed since the pause. When the app resumes, OnApplicationPause(false) deletes the stored
 * record, so a record reaches Initialize only if no resume happened first. Scene, battle id, mode
 * and round/performance sources reach this controller through setters before a pause, and
 * InitializeGame must run before real round metrics can be read. Each kind of event uses a pair of
 * keys: a LitJson-serialized parameter dictionary and the pause time.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.AnalyticsEvents.Interfaces;
using GameCore.Game.Common.BattlePerfomace.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using General.AnalyticsEvents.Enums;
using GameCore.Shared;
using General.Enums;
using JetBrains.Annotations;
using LitJson;
using PluginWrappers.Analytics.Interface;
using UnityEngine;

namespace General.AnalyticsEvents.Implementations
{
    [UsedImplicitly]
    public class AnalyticsBattleFinishPauseController : IAnalyticsBattleFinishPauseController
    {
        /// <summary>
        /// The gap between the stored pause time and the next Initialize must exceed this to log.
        /// For example, a pause at 12:00:00 followed by Initialize at 12:00:07 gives 7 s, which is
        /// more than 5 s, so the event is logged; at 12:00:03 the keys are only deleted.
        /// </summary>
        private static readonly TimeSpan DeltaTimeToRegardAsExit = new TimeSpan(0, 0, 5);
        
        private const string PlayerPrefsBattleFinishKey = "AnalyticsBattleFinish";
        private const string PlayerPrefsBattleFinishPauseTimeKey = "AnalyticsBattleFinishPauseTime";
        private const string PlayerPrefsAdsWatchKey = "AnalyticsAdsWatch";
        private const string PlayerPrefsAdsWatchPauseTimeKey = "AnalyticsAdsWatchPauseTime";
        
        private readonly IAnalyticsBattleFinishController _analyticsBattleFinishController;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IAds _adsController;
        private readonly SharedData _sharedData;
        private readonly IAnalytics _analytics;
        private readonly IAnalyticsUnitsConverter _analyticsUnitsConverter;
        private readonly IPlayerPrefsSecure _playerPrefs;
        
        /// <summary>
        /// Guards every use of _gameRoundController and _battlePerfomance, which stay null until
        /// InitializeGame; Dispose clears only this flag.
        /// </summary>
        private bool _wasInitializedGame;
        private string _battleId;
        private EGameMode _gameMode;
        private ESceneType _currentScene;
        private IBattlePerfomanceController _battlePerfomance;
        private IGameRoundController _gameRoundController;

        public AnalyticsBattleFinishPauseController(
            IAnalyticsBattleFinishController analyticsBattleFinishController,
            IAds adsController,
            IUnityTimeProvider timeProvider,
            SharedData sharedData,
            IAnalytics analytics,
            IAnalyticsUnitsConverter analyticsUnitsConverter,
            IPlayerPrefsSecure playerPrefs)
        {
            _analyticsBattleFinishController = analyticsBattleFinishController;
            _timeProvider = timeProvider;
            _adsController = adsController;
            _sharedData = sharedData;
            _analytics = analytics;
            _analyticsUnitsConverter = analyticsUnitsConverter;
            _playerPrefs = playerPrefs;
        }

        public void Initialize()
        {
            // Both checks run on every Initialize and always delete their keys, so a stored record
            // is sent once at most.
            CheckBattleResults();
            CheckAdsWatch();
        }

        public void SetCurrentScene(ESceneType currentScene)
        {
            _currentScene = currentScene;
        }

        public void SetBattleData(string battleId, EGameMode gameMode)
        {
            _battleId = battleId;
            _gameMode = gameMode;
        }

        public void InitializeGame(IGameRoundController gameRoundController, IBattlePerfomanceController battlePerfomance)
        {
            _wasInitializedGame = true;
            _gameRoundController = gameRoundController;
            _battlePerfomance = battlePerfomance;
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            // This is checked on every pause or resume while an ad is showing, independently of
            // the battle branches below.
            if (_adsController.IsShowing)
            {
                OnPauseAdsWatch(pauseStatus);
            }

            if (_currentScene == ESceneType.Loading)
            {
                // A pause in the Loading scene stores a battle record with zero duration and zero
                // performance figures. If a game is also initialized, OnPauseBattleFinish runs
                // again below with real round metrics.
                OnPauseBattleFinish(pauseStatus, 0, 0, 0, 0);
            }

            if (!_wasInitializedGame)
            {
                return;
            }

            // Round time is rounded to whole seconds, for example 41.5 → 42 (Mathf.RoundToInt
            // rounds halves to even, so 42.5 → 42).
            OnPauseBattleFinish(pauseStatus, Mathf.RoundToInt(_gameRoundController.GetTimePassed()),
                _battlePerfomance.GetAverageFps(), _battlePerfomance.GetAveragePing(), _battlePerfomance.GetMaxPing());
        }

        private void OnPauseAdsWatch(bool pauseStatus)
        {
            if (pauseStatus)
            {
                // Lobby and Base map to the MainScreen placement and Game maps to BattleResult. A
                // pause in any other scene stores no ad record.
                if (_currentScene == ESceneType.Lobby || _currentScene == ESceneType.Base)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>
                    {
                        {"placement", _analyticsUnitsConverter.GetStringValue(EVideoAdsWatchPlacement.MainScreen)},
                        {"result", _analyticsUnitsConverter.GetStringValue(Engine.PluginWrappers.Advertisings.Enums.EShowResult.Failed)},
                    };

                    _playerPrefs.SetString(PlayerPrefsAdsWatchKey, JsonMapper.ToJson(data));
                    // The "s" format (yyyy-MM-ddTHH:mm:ss) drops fractions of a second and is read
                    // back with DateTime.TryParse in CheckAdsWatch.
                    _playerPrefs.SetString(PlayerPrefsAdsWatchPauseTimeKey, _timeProvider.DateTime.ToString("s"));
                }
                else if (_currentScene == ESceneType.Game)
                {
                    Dictionary<string, object> data = new Dictionary<string, object>
                    {
                        {"placement", _analyticsUnitsConverter.GetStringValue(EVideoAdsWatchPlacement.BattleResult)},
                        {"result", _analyticsUnitsConverter.GetStringValue(Engine.PluginWrappers.Advertisings.Enums.EShowResult.Failed)},
                    };

                    _playerPrefs.SetString(PlayerPrefsAdsWatchKey, JsonMapper.ToJson(data));
                    _playerPrefs.SetString(PlayerPrefsAdsWatchPauseTimeKey, _timeProvider.DateTime.ToString("s"));
                }
            }
            else
            {
                _playerPrefs.DeleteKey(PlayerPrefsAdsWatchKey);
                _playerPrefs.DeleteKey(PlayerPrefsAdsWatchPauseTimeKey);
            }
        }

        private void OnPauseBattleFinish(bool pauseStatus, int duration, int averageFps, int averagePing, int maxPing)
        {
            if (pauseStatus)
            {
                // The snapshot is built only if the battle-finish controller has no data yet.
                // AnalyticsEvents.SendEventBattleFinish also returns early when WasDataCreated is
                // set.
                if (!_analyticsBattleFinishController.WasDataCreated)
                {
                    // The map is always GameOne. The result is recorded as a CloseGame with no
                    // player result and zero reward and rank.
                    const EBattleFinishMap map = EBattleFinishMap.GameOne;
                    _analyticsBattleFinishController.SetBattleData(_battleId, _sharedData.SkinName, _sharedData.GamesCount, map);
                    _analyticsBattleFinishController.SetValues(
                        duration,
                        EBattleFinishReason.CloseGame,
                        EBattleFinishPlayerResult.NoResult,
                        0, 0,
                        averageFps, averagePing, maxPing,
                        _gameMode);

                    Dictionary<string, object> battleFinish = _analyticsBattleFinishController.GetParameters();
                    // The flag is reset after the parameters are read. This keeps the stored
                    // snapshot from blocking a later SendEventBattleFinish, which skips when
                    // WasDataCreated is true.
                    _analyticsBattleFinishController.ResetWasDataCreated();

                    _playerPrefs.SetString(PlayerPrefsBattleFinishKey, JsonMapper.ToJson(battleFinish));
                    _playerPrefs.SetString(PlayerPrefsBattleFinishPauseTimeKey, _timeProvider.DateTime.ToString("s"));
                }
            }
            else
            {
                _playerPrefs.DeleteKey(PlayerPrefsBattleFinishKey);
                _playerPrefs.DeleteKey(PlayerPrefsBattleFinishPauseTimeKey);
            }
        }

        private void CheckBattleResults()
        {
            // A missing key yields an empty string, so TryParse fails and the method falls through
            // to deleting both keys.
            bool parse = DateTime.TryParse(_playerPrefs.GetString(PlayerPrefsBattleFinishPauseTimeKey, string.Empty), out DateTime pauseTime);
            if (parse)
            {
                // The clock is read from _timeProvider rather than DateTime.Now, so the comparison
                // uses whatever time source was injected.
                if (_timeProvider.DateTime.Subtract(pauseTime) > DeltaTimeToRegardAsExit)
                {
                    string battleFinish = _playerPrefs.GetString(PlayerPrefsBattleFinishKey, string.Empty);
                    if (battleFinish != null)
                    {
                        // The dictionary is rebuilt from the JSON written in OnPauseBattleFinish
                        // and logged unchanged under the same event name that
                        // SendEventBattleFinish uses.
                        Dictionary<string, object> parameters =
                            JsonMapper.ToObject<Dictionary<string, object>>(battleFinish);
                        _analytics.Log("battle_finish", parameters);
                    }
                }
            }

            // Deletion happens whether or not the event was logged, so a record younger than five
            // seconds is dropped rather than kept.
            _playerPrefs.DeleteKey(PlayerPrefsBattleFinishKey);
            _playerPrefs.DeleteKey(PlayerPrefsBattleFinishPauseTimeKey);
        }

        private void CheckAdsWatch()
        {
            bool parse = DateTime.TryParse(_playerPrefs.GetString(PlayerPrefsAdsWatchPauseTimeKey, string.Empty), out DateTime pauseTime);
            if (parse)
            {
                if (_timeProvider.DateTime.Subtract(pauseTime) > DeltaTimeToRegardAsExit)
                {
                    string adsWatch = _playerPrefs.GetString(PlayerPrefsAdsWatchKey, string.Empty);
                    if (adsWatch != null)
                    {
                        // The stored parameters have the same shape as those from
                        // SendEventVideoAdsWatch, with the result fixed to Failed.
                        Dictionary<string, object> parameters = JsonMapper.ToObject<Dictionary<string, object>>(adsWatch);
                        _analytics.Log("video_ads_watch", parameters);
                    }
                }
            }

            _playerPrefs.DeleteKey(PlayerPrefsAdsWatchKey);
            _playerPrefs.DeleteKey(PlayerPrefsAdsWatchPauseTimeKey);
        }

        public void Dispose()
        {
            _wasInitializedGame = false;
        }
    }
}
