/*
 * Builds the walking camera for a player and a spawn point. The spawn callback is optional and
 * defaults to null.
 */
using System;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.GameRound;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IWalkingCameraBuilder
	{
		void Build(IPlayer player, SpawnPointInfo playerSpawnPoint, Action onPlayerSpawned = null);
	}
}
