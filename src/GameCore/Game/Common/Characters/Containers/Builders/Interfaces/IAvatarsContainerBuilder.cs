/*
 * Builds the avatars container for a player from its view GameObject, with separate entry points
 * for the local player and for remote players.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Containers.Builders.Interfaces
{
	public interface IAvatarsContainerBuilder
	{
		void BuildLocalAvatarsContainer(IPlayer owner, GameObject ownerView);
		void BuildRemoteAvatarsContainer(IPlayer owner, GameObject ownerView);
	}
}
