/*
 * Scene logic over EGameSceneLogicUnit that listens for application quit and exposes an OnExit
 * event. It offers two calls: one to request an exit and one to exit directly.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.GameSceneLogic.Enums;

namespace GameCore.Game.Common.GameSceneLogic.Interfaces
{
	public interface IGameSceneLogic : ILogic<EGameSceneLogicUnit>, IApplicationQuitListener
	{
		event Action OnExit;
		
		void RequestExitGame();
		
		void ExitGame();
	}
}
