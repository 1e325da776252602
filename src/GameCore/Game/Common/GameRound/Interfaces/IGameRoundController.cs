/*
 * Runs a game round for a game mode passed to Initialize, with CustomUpdate taking a delta time
 * and GameOver ending the round. Callers can add completion callbacks and set time thresholds for
 * animation and sound levels as float arrays. It listens for application pause and reports the
 * time passed.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.GameRound.Enums;
using General_EGameMode = General.Enums.EGameMode;

namespace GameCore.Game.Common.GameRound.Interfaces
{
	public interface IGameRoundController : ILogic<EGameRoundLogicUnit>, IApplicationPauseListener, IDisposable
	{
		bool RoundInProgress { get; }
		General_EGameMode CurrentGameMode { get; }
		
		void Initialize(General_EGameMode currentGameMode);

		void AddOnComplete(Action action);
		
		void SetTimeAnimationLevels(params float[] timeAnimationLevels);

		void SetTimeSoundsLevels(params float[] timeSoundsLevels);

		float GetTimePassed();

		void GameOver();

		void CustomUpdate(float deltaTime);
	}
}
