/*
 * Extends a character with a network id, a network container and an avatars container. Build takes
 * the characters storage and returns an IPlayer.
 */
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using Network.Interfaces;

namespace GameCore.Game.Common.Characters.Player.Interfaces
{
	public interface IPlayer : ICharacter
	{
		int NetworkdId { get; }

		INetworkContainer NetworkContainer { get; }

		IAvatarsContainer AvatarsContainer { get; }

		IPlayer Build(ICharactersStorage charactersStorage);
	}
}
