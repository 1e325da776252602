/*
 * Acts as the single entry point for game analytics. It creates and owns the per-event
 * sub-controllers and the pause controller, and turns each Send* call into a parameter dictionary
 * logged through IAnalytics under a fixed event name. Scene and battle data set here are forwarded
 * to the change-settings and pause controllers, so those must be set before the events that read
 * them. Initialize flushes any event stored during an earlier pause. InitializeGame must precede
 * SendEventBattleFinish and supplies round and performance sources. Dispose clears the
 * sub-controllers and the once-per-session flags so the next game starts fresh.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using GameCore.Game.Common.BattlePerfomace.Interfaces;
using General.AnalyticsEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using General.AnalyticsEvents.Enums;
using GameCore.Shared;
using General.ABTests.Enums;
using General.Enums;
using JetBrains.Annotations;
using LitJson;
using PluginWrappers.Analytics.Interface;
using UnityEngine;

namespace General.AnalyticsEvents.Implementations
{
    [UsedImplicitly]
    public class AnalyticsEvents : IAnalyticsEvents
    {
        /// <summary>
        /// These are exposed so that callers can fill in data, such as settings changes, before the
        /// matching Send* method reads and logs it.
        /// </summary>
        public IAnalyticsChangeSettingsController AnalyticsChangeSettingsController { get; }
        public IAnalyticsBankOpenController AnalyticsBankOpenController { get; }
        public IAnalyticsBattleFinishController AnalyticsBattleFinishController { get; }
        public IAnalyticsBattleStartController AnalyticsBattleStartController { get; }

        private readonly IAnalytics _analytics;
        private readonly SharedData _sharedData;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IAds _adsController;

        private readonly IAnalyticsBattleFinishPauseController _analyticsBattleFinishPauseController;
        private readonly IAnalyticsUnitsConverter _analyticsUnitsConverter;

        private IGameRoundController _gameRoundController;
        private IBattlePerfomanceController _battlePerfomance;

        private IAnalyticsBattleFinishEventsBinder _analyticsBattleFinishEventsBinder;
        private IAnalyticsBattleFinishCharactersCalculator _analyticsBattleFinishCharactersCalculator;

        private bool _wasInitializedGame;
        private bool _wasSentTechProblems;
        private EGameMode _gameMode;
        private ESceneType _currentScene;
        private string _battleId;

        public AnalyticsEvents(IUnityTimeProvider timeProvider, SharedData sharedData,
            IPlayerPrefsSecure playerPrefs, IAnalytics analytics, IAds adsController)
        {
            _analytics = analytics;
            _sharedData = sharedData;
            _timeProvider = timeProvider;
            _adsController = adsController;

            AnalyticsChangeSettingsController = new AnalyticsChangeSettingsController();
            AnalyticsBankOpenController = new AnalyticsBankOpenController();
            AnalyticsBattleFinishController = new AnalyticsBattleFinishController();
            AnalyticsBattleStartController = new AnalyticsBattleStartController();
            _analyticsUnitsConverter = new AnalyticsUnitsConverter();
            // The pause controller receives the same battle-finish controller instance, so both
            // see and reset the same WasDataCreated state.
            _analyticsBattleFinishPauseController = new AnalyticsBattleFinishPauseController(AnalyticsBattleFinishController,
                _adsController, _timeProvider, _sharedData, _analytics, _analyticsUnitsConverter, playerPrefs);
        }

        public void Initialize()
        {
            _analyticsBattleFinishPauseController.Initialize();
        }

        public void InitializeGame(Func<bool> roundInProgressFunc, IGameRoundController gameRoundController,
            IBattlePerfomanceController battlePerfomance, ICharactersStorage charactersStorage)
        {
            // Setting this flag enables SendEventBattleFinish; before it is set, that method
            // returns without logging.
            _wasInitializedGame = true;
            _gameRoundController = gameRoundController;
            _battlePerfomance = battlePerfomance;
            _analyticsBattleFinishCharactersCalculator = new AnalyticsBattleFinishCharactersCalculator(charactersStorage);
            // The calculator writes into the shared battle-finish controller and uses
            // roundInProgressFunc to decide when to act; it is driven by CustomUpdate.
            _analyticsBattleFinishCharactersCalculator.Initialize(AnalyticsBattleFinishController, roundInProgressFunc);
            _analyticsBattleFinishPauseController.InitializeGame(_gameRoundController, _battlePerfomance);
        }

        public void SetCurrentScene(ESceneType currentScene)
        {
            _currentScene = currentScene;
            // The change-settings event records the scene as its enum name in the "source" field.
            AnalyticsChangeSettingsController.SetCurrentScene(_currentScene.ToString());
            _analyticsBattleFinishPauseController.SetCurrentScene(_currentScene);
        }

        public void BindGameEvents(IPlayer localPlayer, ICharacterEvents characterEvents, ICharactersStorage charactersStorage)
        {
            // A new binder replaces the field on each call, so UnbindGameEvents and Dispose reach
            // only the most recent one.
            _analyticsBattleFinishEventsBinder = new AnalyticsBattleFinishEventsBinder(AnalyticsBattleFinishController);
            _analyticsBattleFinishEventsBinder.Bind(localPlayer, characterEvents, charactersStorage);
        }

        public void UnbindGameEvents()
        {
            _analyticsBattleFinishEventsBinder?.Unbind();
        }

        public void SetBattleData(string battleId, EGameMode gameMode)
        {
            _battleId = battleId;
            _gameMode = gameMode;
            _analyticsBattleFinishPauseController.SetBattleData(_battleId, _gameMode);
        }

        public void SendEventSoftCurrency(ESoftCurrencyCategory category, string itemId,
            ESoftCurrencyScreen screen, int amount)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>
            {
                {"category", _analyticsUnitsConverter.GetStringValue(category)},
                {"screen", _analyticsUnitsConverter.GetStringValue(screen)},
                {"value", amount}
            };

            // item_id is added only for a non-empty id, so events without an item carry just
            // category, screen and value.
            if (!string.IsNullOrEmpty(itemId))
            {
                parameters["item_id"] = itemId;
            }

            _analytics.Log("soft_currency", parameters);
        }

        public void SendEventBattleStart()
        {
            const EBattleFinishMap map = EBattleFinishMap.GameOne;
            // The start event always reports map GameOne, with the battle id and mode last passed
            // to SetBattleData.
            AnalyticsBattleStartController.SetBattleValues(_battleId, _sharedData.SkinName, map, _gameMode);
            Dictionary<string, object> battleStart = AnalyticsBattleStartController.GetParameters();
            _analytics.Log("battle_start", battleStart);
        }

        public void SendEventOfferwallShow(int appNumberLaunch, int appTotalTime)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"app_number_launch", appNumberLaunch},
                {"app_total_time", appTotalTime},
            };

            _analytics.Log("offerwall_show", data);
        }

        public void SendEventOfferwallClick(bool clickResult, int appNumberLaunch, int appTotalTime)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"click_result", clickResult},
                {"app_number_launch", appNumberLaunch},
                {"app_total_time", appTotalTime},
            };

            _analytics.Log("offerwall_click", data);
        }

        public void SendEventBattleFinish(EBattleFinishReason finishReason, EBattleFinishPlayerResult playerResult, int softReward, int rank)
        {
            // The battle_finish event is logged at most once per battle. It is skipped when the
            // shared controller already holds data (from this method or a calculator) or before
            // InitializeGame.
            if (AnalyticsBattleFinishController.WasDataCreated || !_wasInitializedGame)
            {
                return;
            }

            // Unbinding first stops the binder from feeding more character events into the
            // controller whose values are read below.
            _analyticsBattleFinishEventsBinder?.Unbind();
            
            const EBattleFinishMap map = EBattleFinishMap.GameOne;
            AnalyticsBattleFinishController.SetBattleData(_battleId, _sharedData.SkinName, _sharedData.GamesCount, map);
            // Round time is rounded to whole seconds, for example 93.6 → 94, and sent along with
            // the current average FPS, average ping and max ping.
            AnalyticsBattleFinishController.SetValues(Mathf.RoundToInt(_gameRoundController.GetTimePassed()), finishReason, playerResult, softReward, rank,
                _battlePerfomance.GetAverageFps(), _battlePerfomance.GetAveragePing(), _battlePerfomance.GetMaxPing(), _gameMode);

            Dictionary<string, object> battleFinish = AnalyticsBattleFinishController.GetParameters();
            _analytics.Log("battle_finish", battleFinish);
        }

        public void SendEventChangeSettings()
        {
            // The event is logged only when a setting changed, and the controller is cleared
            // afterwards so the next batch starts empty.
            if (AnalyticsChangeSettingsController.WasChanged)
            {
                Dictionary<string, object> changeSettings = AnalyticsChangeSettingsController.GetParameters();
                _analytics.Log("change_settings", changeSettings);
                AnalyticsChangeSettingsController.Clear();
            }
        }

        public void SendEventVideoAdsWatch(EVideoAdsWatchPlacement placement, EShowResult result)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"placement", _analyticsUnitsConverter.GetStringValue(placement)},
                {"result", _analyticsUnitsConverter.GetStringValue(result)},
            };

            _analytics.Log("video_ads_watch", data);
        }

        public void SendEventCustomVideo(EVideoAdsWatchPlacement placement, bool clickDownload)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"placement", _analyticsUnitsConverter.GetStringValue(placement)},
                {"click_download", clickDownload.ToString()},
            };

            _analytics.Log("custom_video_watch", data);
        }

        public void SendEventBankOpen(EBankOpenSource source)
        {
            AnalyticsBankOpenController.SetSource(_analyticsUnitsConverter.GetStringValue(source));
            // The bank controller is filled, read and cleared within this call, so no state
            // carries over between bank_open events.
            AnalyticsBankOpenController.SetPlayerData(_sharedData.PlayerDangerPublic, _sharedData.Kills, _sharedData.Deaths);
        
            Dictionary<string, object> data = AnalyticsBankOpenController.GetParameters();
            _analytics.Log("bank_open", data);
        
            AnalyticsBankOpenController.Clear();
        }

        public void SendEventTransaction(string sku, string currency, decimal price, string transactionID)
        {
            // The decimal price is converted to float for the payload. Values beyond about seven
            // significant digits lose precision; for example, 4.99m becomes roughly 4.99f.
            float value = Convert.ToSingle(price);
            
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"sku", sku},
                {"currency", currency},
                {"price", value},
                {"payment_id", transactionID},
            };

            _analytics.Log("transaction", data);
        }

        public void SendEventUiScreen(EUiScreen screen)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"screen", _analyticsUnitsConverter.GetStringValue(screen)},
            };

            _analytics.Log("ui_screen", data);
        }
        
        public void SendEventUiButton(EUiButton button)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"button", _analyticsUnitsConverter.GetStringValue(button)},
            };

            _analytics.Log("ui_button", data);
        }

        public void SendEventRankRewardReceived(string rank, int reward)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"rank", rank},
                {"reward", reward},
            };

            _analytics.Log("rank_reward_received", data);
        }

        public void SendEventDailyChallenge(EDailyChallengeResult result, string taskName, IList<string> currentTasks)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"result", _analyticsUnitsConverter.GetStringValue(result)},
                {"name_challenge", taskName},
                {"missions_list", JsonMapper.ToJson(currentTasks)},
            };

            _analytics.Log("day_challenge", data);
        }

        public void SendEventTechProblems(ETechProblemsId problemId, int fpsCount)
        {
            // Only the first tech_problems event of a session is logged; later calls return until
            // Dispose resets the flag.
            if (_wasSentTechProblems)
            {
                return;
            }
            
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"problem_id", _analyticsUnitsConverter.GetStringValue(problemId)},
                {"details", fpsCount},
            };

            _analytics.Log("tech_problems", data);
            _wasSentTechProblems = true;
        }

        public void SendEventPreferredRegion(CloudRegionCode preferredRegion)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"region", preferredRegion.ToString()},
            };

            _analytics.Log("preferred_region", data);
        }
        
        public void SendEventABTestStart(EABTestType abTestType, int groupId)
        {
            Dictionary<string, object> data = new Dictionary<string, object>
            {
                {"ab_test_name", _analyticsUnitsConverter.GetStringValue(abTestType)},
                {"cohort_id", groupId},
            };

            _analytics.Log("ab_test_start", data);
        }

        public void OnApplicationPause(bool pauseStatus)
        {
            _analyticsBattleFinishPauseController.OnApplicationPause(pauseStatus);
        }
        
        public void CustomUpdate(float deltaTime)
        {
            // This does nothing until InitializeGame creates the calculator.
            _analyticsBattleFinishCharactersCalculator?.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
            _analyticsBattleFinishEventsBinder?.Unbind();
            _analyticsBattleFinishPauseController?.Dispose();
            _analyticsBattleFinishCharactersCalculator?.Dispose();
            AnalyticsBankOpenController?.Clear();
            AnalyticsBattleFinishController?.Clear();
            AnalyticsChangeSettingsController?.Clear();
            AnalyticsBattleStartController?.Clear();
            // The flags are reset, but _gameRoundController and _battlePerfomance keep their
            // references until the next InitializeGame replaces them.
            _wasInitializedGame = false;
            _wasSentTechProblems = false;
        }
    }
}
