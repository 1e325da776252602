/*
 * A disposable builder that Build binds to a player, plus a separate Disconnect call.
 */
using System;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IDisconnectEventBuilder:IDisposable
	{
		void Build(IPlayer player);
		void Disconnect();
	}
}
