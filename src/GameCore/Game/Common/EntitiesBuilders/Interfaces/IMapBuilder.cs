/*
 * Builds the map for a player from north-east and south-west corner points.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IMapBuilder
	{
		void Build(IPlayer player, Vector3 northEast, Vector3 southWest);
	}
}
