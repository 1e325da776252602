/*
 * Drives the player info as an updatable, disposable logic over EPlayerInfoLogicUnit.
 * Initialization supplies the character model and the statistics container it reads from.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using System;

namespace GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces
{
	public interface IPlayerInfoController : ILogic<EPlayerInfoLogicUnit>, IUpdatable, IDisposable
	{
		void Initialization(ICharacterModel model, IStatisticContainer statisticContainer);
	}
}
