/*
 * Central analytics entry point. It exposes the settings, bank, battle finish and battle start
 * controllers, takes scene and battle context, and binds to in-game character events. Each
 * analytics event type is sent through its own SendEvent method. It is updatable, disposable and
 * an application pause listener, so its host must forward update and pause callbacks. Initialize
 * and InitializeGame are separate steps, and BindGameEvents is paired with UnbindGameEvents.
 */
using System;
using System.Collections.Generic;
using General.ABTests.Enums;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.BattlePerfomace.Interfaces;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using General.AnalyticsEvents.Enums;
using General.Enums;
using Engine.PluginWrappers.Advertisings.Enums;
using UnityEngine;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsEvents : IDisposable, IUpdatable, IApplicationPauseListener
    {
        IAnalyticsChangeSettingsController AnalyticsChangeSettingsController { get; }

        IAnalyticsBankOpenController AnalyticsBankOpenController { get; }

        IAnalyticsBattleFinishController AnalyticsBattleFinishController { get; }

        IAnalyticsBattleStartController AnalyticsBattleStartController { get; }

        void Initialize();

        /// <summary>
        /// Takes together what the characters calculator and the pause controller receive: the
        /// round-in-progress delegate, the round and performance controllers, plus character
        /// storage.
        /// </summary>
        void InitializeGame(Func<bool> roundInProgressFunc, IGameRoundController gameRoundController,
            IBattlePerfomanceController battlePerfomance, ICharactersStorage charactersStorage);

        void SetCurrentScene(ESceneType currentScene);

        /// <summary>
        /// Same signature as SetBattleData on the battle finish pause controller.
        /// </summary>
        void SetBattleData(string battleId, EGameMode gameMode);

        /// <summary>
        /// Same parameters as IAnalyticsBattleFinishEventsBinder.Bind.
        /// </summary>
        void BindGameEvents(IPlayer localPlayer, ICharacterEvents characterEvents,
            ICharactersStorage charactersStorage);

        void UnbindGameEvents();

        void SendEventSoftCurrency(ESoftCurrencyCategory category, string itemId, ESoftCurrencyScreen screen,
            int amount);

        void SendEventOfferwallShow(int appNumberLaunch, int appTotalTime);

        void SendEventOfferwallClick(bool clickResult, int appNumberLaunch, int appTotalTime);

        void SendEventBattleStart();

        /// <summary>
        /// Its parameters overlap SetValues on the battle finish controller: finish reason, player
        /// result, soft reward and rank.
        /// </summary>
        void SendEventBattleFinish(EBattleFinishReason finishReason, EBattleFinishPlayerResult playerResult,
            int softReward, int rank);

        void SendEventChangeSettings();

        /// <summary>
        /// Takes the advertising plugin's EShowResult, which the units converter can turn into a
        /// string.
        /// </summary>
        void SendEventVideoAdsWatch(EVideoAdsWatchPlacement placement, EShowResult result);

        void SendEventCustomVideo(EVideoAdsWatchPlacement placement, bool clickDownload);

        void SendEventBankOpen(EBankOpenSource source);

        /// <summary>
        /// Price is a decimal, so money values keep exact decimal digits instead of float rounding.
        /// </summary>
        void SendEventTransaction(string sku, string currency, decimal price, string transactionID);

        void SendEventUiScreen(EUiScreen screen);

        void SendEventUiButton(EUiButton button);

        void SendEventRankRewardReceived(string rank, int reward);

        void SendEventDailyChallenge(EDailyChallengeResult result, string taskType, IList<string> currentTasks);

        void SendEventTechProblems(ETechProblemsId problemId, int fpsCount);

        void SendEventPreferredRegion(CloudRegionCode preferredRegion);

        /// <summary>
        /// The group id is an int, the same type that IABTestsGroupsStorage.GetGroupOrCreateNew
        /// returns.
        /// </summary>
        void SendEventABTestStart(EABTestType abTestType, int groupId);
    }
}
