/*
 * Disposable controller that receives the current scene, the battle id and mode, and the game's
 * round and performance controllers.
 */
using System;
using GameCore.Game.Common.BattlePerfomace.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using General.Enums;

namespace General.AnalyticsEvents.Interfaces
{
    #region

    #endregion

    public interface IAnalyticsBattleFinishPauseController : IDisposable
    {
        void Initialize();

        void SetCurrentScene(ESceneType currentScene);

        void SetBattleData(string battleId, EGameMode gameMode);

        void InitializeGame(IGameRoundController gameRoundController, IBattlePerfomanceController battlePerfomance);

        /// <summary>
        /// The bool is the pause status, matching the shape of an application pause callback.
        /// </summary>
        void OnApplicationPause(bool pauseStatus);
    }
}
