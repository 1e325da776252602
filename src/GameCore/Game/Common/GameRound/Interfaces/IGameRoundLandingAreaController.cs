/*
 * A round controller for the landing area. Unlike IGameRoundController, it has no game mode and no
 * time-level setters; it offers initialization, an update by delta time, completion callbacks and
 * GameOver.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.GameRound.Enums;

namespace GameCore.Game.Common.GameRound.Interfaces
{
	public interface IGameRoundLandingAreaController : ILogic<EGameRoundLandingAreaLogicUnit>, IApplicationPauseListener, IDisposable
	{
		bool RoundInProgress { get; }

		void Initialize();

		void AddOnComplete(Action action);

		void GameOver();

		void CustomUpdate(float deltaTime);
	}
}
