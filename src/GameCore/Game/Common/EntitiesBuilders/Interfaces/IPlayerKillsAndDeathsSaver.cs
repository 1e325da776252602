/*
 * A disposable saver of kills and deaths, set up through Build with the local player.
 */
using System;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IPlayerKillsAndDeathsSaver : IDisposable
	{
		void Build(IPlayer localPlayer);
	}
}
