/*
 * Builds the HUD controller for a given player in one call.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IHudControllerBuilder
	{
		void Build(IPlayer player);
	}
}
