/*
 * Runs the end-of-battle results screen. The owner passes in rank, reward and danger delta through
 * the setters. Show then pushes kill count, reward and the win/lose message to the UI binder,
 * records daily-task progress, ends the round and sends analytics. Button presses come back
 * through the listeners registered in BinderInitialize, so that method must run before anything
 * that uses the binder. The reward button plays a video or a rewarded ad and, on success, opens a
 * window offering a doubled reward. Closing reports the battle finish, resets the reward and
 * raises OnClose.
 */
using System;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using GameCore.Game.Common.BattleResults.Data;
using GameCore.Game.Common.BattleResults.Enums;
using GameCore.Game.Common.BattleResults.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Shared;
using GameCore.Shared.Data;
using Shared.Interfaces;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.Enums;
using General.GameStatistic.Enums;
using General.GameStatistic.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.BattleResults.Controllers
{
    public class BattleResultsController : IBattleResultsController
    {
        /// <summary>
        /// Multiplier for the doubled reward: with a reward of 50, the window shows 100 and 50 more
        /// is credited.
        /// </summary>
        private const int RewardBonusCoefficient = 2;

        private readonly IDailyTasksProgressStorage _dailyTasksProgressStorage;
        private readonly ISharedRestartGameDataController _sharedRestartGameDataController;
        private readonly IGameRoundController _gameRoundController;
        private readonly ITranslator _translator;
        private readonly INetworkProperties _networkProperties;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly SharedData _sharedData;
        private readonly IAds _adsController;
        private readonly IShowVideo _showVideoController;
        private readonly IGameStatisticStorage _gameStatistics;

        private int _rank;
        private int _reward;
        /// <summary>
        /// Extra currency credited on top of _reward after doubling. It is reset only in Dispose,
        /// not in CloseWindow, and it feeds the battle-finish analytics total.
        /// </summary>
        private int _bonusReward;
        private int _dangerDelta;
        private int _kills;
        private string _mapKey;

        private IPlayer _player;
        private IBinder<EBattleResultsLogicUnit> _binder;

        public BattleResultsController(IDailyTasksProgressStorage dailyTasksProgressStorage, IGameRoundController gameRoundController, ISharedRestartGameDataController sharedRestartGameDataController, ITranslator translator, INetworkProperties networkProperties, SharedData sharedData, ICurrencyStorage<ECurrencyType> currencyStorage, IAnalyticsEvents analyticsEvents, IAds adsController, IShowVideo showVideoController, IGameStatisticStorage gameStatistics)
        {
            _dailyTasksProgressStorage = dailyTasksProgressStorage;
            _sharedRestartGameDataController = sharedRestartGameDataController;
            _gameRoundController = gameRoundController;
            _translator = translator;
            _networkProperties = networkProperties;
            _currencyStorage = currencyStorage;
            _analyticsEvents = analyticsEvents;
            _sharedData = sharedData;
            _adsController = adsController;
            _showVideoController = showVideoController;
            _gameStatistics = gameStatistics;
        }

        public bool IsOpen { get; private set; }
        public event Action<bool> OnOpen;
        public event Action OnClose;

        /// <summary>
        /// Maps each button event to its handler. Show, ShowDanger, Close and
        /// SetDoubleRewardButtonState all use _binder without a null check, so this must be called
        /// first.
        /// </summary>
        public void BinderInitialize(IBinder<EBattleResultsLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsLogicUnit.RewardButtonPress, DoubleRewardButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.TakeDoubleRewardButtonPress, TakeDoubleRewardButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.OkButtonPress, OkButtonPress);
            _binder.AddListenerObject(EBattleResultsLogicUnit.CloseButtonPress, CloseButtonPress);
        }

        /// <summary>
        /// Stores the player whose kill count Show reads, and marks the screen as closed.
        /// </summary>
        public void Initialize(IPlayer player)
        {
            _player = player;
            IsOpen = false;
        }

        public void SetRank(int rank)
        {
            _rank = rank;
        }

        public void SetReward(int reward)
        {
            _reward = reward;
        }

        public void SetDangerDelta(int dangerDelta)
        {
            _dangerDelta = dangerDelta;
        }

        /// <summary>
        /// Passes the state straight to the binder; unlike Show, it does not check ad readiness or
        /// whether the reward is positive.
        /// </summary>
        public void SetDoubleRewardButtonState(bool state)
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, state);
        }

        public void Show()
        {
            IsOpen = true;

            _kills = _player.StatisticContainer.Kills;
            // The map key is read from network properties and cast to string, then kept for the
            // restart data built in OkButtonPress.
            _mapKey = (string)_networkProperties.GetProperty("mapKey");

            // The double-reward button is enabled only when a rewarded ad is ready and there is
            // something to double; a reward of 0 leaves it disabled.
            var isRewardButtonState = _adsController.IsReadyRewarded && _reward > 0;

            _binder.InvokeEvent(EBattleResultsLogicUnit.SetKillsText, _kills.ToString());
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardText, _reward.ToString());
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, isRewardButtonState);

            AddProgressToDailyTask();

            // Rank 1 is a win. SendAnalyticsBattleFinish uses the same rule.
            bool isWin = _rank == 1;

            // A win at rank 1 gives the translated TOP text plus " #1", while a loss at rank 5
            // gives just "#5".
            var data = new BattleResultsData()
            {
                IsWinned = isWin,
                ResultMessage = isWin ? _translator.Get("BATTLE_RESULT_WIN") : _translator.Get("BATTLE_RESULT_LOSE"),
                TopRankString = $"{(isWin ? _translator.Get("TOP") + " " : string.Empty)}#{_rank}"
            };

            _binder.InvokeEvent(EBattleResultsLogicUnit.Show, data);

            // The round ends only after the UI and daily tasks are updated. The reward analytics
            // then report the base reward, before any doubling.
            _gameRoundController.GameOver();

            SendAnalyticsReward(_reward);

			OnOpen?.Invoke(isWin);

            _analyticsEvents.AnalyticsBattleFinishController.SetGameStage(EStageGameType.GameFinish);
        }

        /// <summary>
        /// Only Deathmatch and Survival record progress; other modes add nothing. The top-rank
        /// tasks receive the rank itself as the progress amount.
        /// </summary>
        private void AddProgressToDailyTask()
        {
            if (_gameRoundController.CurrentGameMode == EGameMode.Deathmatch)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.PlayDeatmatch, 1);
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.HitTheTopInDeatmatch, _rank);
            }
            else if (_gameRoundController.CurrentGameMode == EGameMode.Survival)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.PlayBattleRoyale, 1);
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.HitTheTopInBattleRoyale, _rank);
            }
        }

        /// <summary>
        /// Needs Show to have run first and throws otherwise. Only a positive delta gets an
        /// explicit "+": 4 shows "+4", while 0 and -3 show as "0" and "-3".
        /// </summary>
        public void ShowDanger()
        {
            if (!IsOpen)
            {
                throw new Exception("Error. Show method must be called before ShowDanger for BattleResultsController.");
            }

            var plus = _dangerDelta > 0 ? "+" : string.Empty;

            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerRewardText, $"{plus}{_dangerDelta}");
            // The total comes from shared data, not from _dangerDelta.
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetTotalDangerText, $"{_sharedData.PlayerDangerPublic}");
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerSectionState, true);
        }

        /// <summary>
        /// Only hides the screen. Unlike CloseWindow, it sends no analytics, keeps the reward and
        /// does not raise OnClose.
        /// </summary>
        public void Close()
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.Hide, null);

            IsOpen = false;
        }

        /// <summary>
        /// The custom video is preferred when ready, and its callback opens the reward window
        /// whatever happens. The rewarded ad is the fallback and opens the window only on Finished.
        /// If neither is ready, the press does nothing.
        /// </summary>
        private void DoubleRewardButtonPress(object someObject)
        {
            if (_showVideoController.IsReady)
            {
                _showVideoController.Show((clickDownload) =>
                {
                    _binder.InvokeEvent(EBattleResultsLogicUnit.OpenRewardWindow, $"{_reward * RewardBonusCoefficient}");
                    _analyticsEvents.SendEventCustomVideo(EVideoAdsWatchPlacement.BattleResult, clickDownload);
                    _gameStatistics.Increment(EStatisticType.AdsWatch);
                });
            }
            else if(_adsController.IsReadyRewarded)
            {
                _adsController.ShowRewarded((result) =>
                {
                    if (result == EShowResult.Finished)
                    {
                        _binder.InvokeEvent(EBattleResultsLogicUnit.OpenRewardWindow, $"{_reward * RewardBonusCoefficient}");
                        _analyticsEvents.AnalyticsBattleFinishController.SetAdsWatch();
                        _gameStatistics.Increment(EStatisticType.AdsWatch);
                    }

                    // Sent for every ad result, finished or not.
                    _analyticsEvents.SendEventVideoAdsWatch(EVideoAdsWatchPlacement.BattleResult, result);
                });
            }
        }

        private void TakeDoubleRewardButtonPress(object someObject)
        {
            // The bonus equals the reward itself: a reward of 40 gives a bonus of 40, and the text
            // then shows 80.
            _bonusReward = _reward * RewardBonusCoefficient - _reward;
            _currencyStorage.AddCurrency(ECurrencyType.Soft, _bonusReward);

            SendAnalyticsReward(_bonusReward);

            _binder.InvokeEvent(EBattleResultsLogicUnit.CloseRewardWindow, null);
            // Disabling the button stops a second claim from the UI.
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardButtonState, false);
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetRewardText, (_reward + _bonusReward).ToString());
        }

        private void OkButtonPress(object someObject)
        {
            // Only the Ok button stores the map and mode for a restart; the close button skips
            // this.
            _sharedRestartGameDataController.SetData(new SharedRestartGameData(_mapKey, _gameRoundController.CurrentGameMode));

            CloseWindow();
        }

        private void CloseButtonPress(object someObject)
        {
            CloseWindow();
        }

        private void CloseWindow()
        {
            _binder.InvokeEvent(EBattleResultsLogicUnit.CloseRewardWindow, null);
            _binder.InvokeEvent(EBattleResultsLogicUnit.SetDangerSectionState, false);

            // Analytics run before the reset, so the finish event still reports the earned reward.
            SendAnalyticsBattleFinish();

            // The next Show depends on SetReward being called again, or it shows 0.
            _reward = 0;

            OnClose?.Invoke();
        }

        private void SendAnalyticsBattleFinish()
        {
            EBattleFinishPlayerResult battleFinishPlayerResult = _rank == 1
                ? EBattleFinishPlayerResult.Win
                : EBattleFinishPlayerResult.Lose;

            // Reports the total earned, base reward plus any bonus, with the rank.
            _analyticsEvents.SendEventBattleFinish(
                EBattleFinishReason.Normal,
                battleFinishPlayerResult,
                _reward + _bonusReward,
                _rank);
        }

        /// <summary>
        /// Used both for the base reward in Show and for the bonus in TakeDoubleRewardButtonPress.
        /// </summary>
        private void SendAnalyticsReward(int reward)
        {
            _analyticsEvents.SendEventSoftCurrency(
                ESoftCurrencyCategory.Reward, 
                string.Empty, 
                ESoftCurrencyScreen.BattleResults,
                reward);
        }

        /// <summary>
        /// Clears event subscribers and the bonus; the binder listeners stay registered.
        /// </summary>
        public void Dispose()
        {
            OnOpen = null;
            OnClose = null;
            _bonusReward = 0;
        }
    }
}
