/*
 * Builds a character's weapons, with separate entry points for the local player, for remote
 * players and for bots, each taking the owner.
 */
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.Characters.Containers.Builders.Interfaces
{
	public interface IWeaponsContainerBuilder
	{
		void BuildLocalPlayerWeapons(IPlayer owner);
		void BuildRemotePlayerWeapons(IPlayer owner);
		void BuildBotWeapons(IBot owner);
	}
}
