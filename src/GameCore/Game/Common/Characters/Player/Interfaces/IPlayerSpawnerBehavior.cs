/*
 * Places a player at a spawn point in one of three ways: directly, with a fade and a completion
 * callback, or by airdrop. Only the first two take an invulnerability flag.
 */
using System;
using GameCore.Game.Common.GameRound;

namespace GameCore.Game.Common.Characters.Player.Interfaces
{
	public interface IPlayerSpawnerBehavior
	{
		void SpawnPlayer(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability);
		void SpawnPlayerWithFade(IPlayer player, SpawnPointInfo spawnPoint, bool invulnerability, Action onSpawned);
		void SpawnPlayerAirdrop(IPlayer player, SpawnPointInfo spawnPoint);
	}
}
