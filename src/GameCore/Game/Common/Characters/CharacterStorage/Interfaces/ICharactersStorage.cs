/*
 * Declares a disposable registry of characters. Callers add and remove ICharacter instances and
 * query them all, as players, by integer id or as the local one. Callers can also subscribe to a
 * general change event and to add and remove events, which use the two delegates declared at the
 * end of the file.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.Characters.CharacterStorage.Interfaces
{
	public interface ICharactersStorage : IDisposable
	{
		int CharactersCount { get; }
		/// <summary>
		/// IPlayer extends ICharacter, so a player is also a character; this count is kept apart
		/// from CharactersCount.
		/// </summary>
		int PlayersCount { get; }

		void AddCharacter(ICharacter character);

		void RemoveCharacter(ICharacter character);

		IEnumerable<ICharacter> GetCharacters();
		IEnumerable<IPlayer> GetPlayers();

		ICharacter GetLocalCharacter();

		ICharacter GetCharacterById(int id);

		event Action OnChange;

		event StorageCharacterAction OnAddCharacter;

		event StorageCharacterAction OnRemoveCharacter;

		event StoragePlayerAction OnAddPlayer;

		event StoragePlayerAction OnRemovePlayer;
	}

	/// <summary>
	/// Handlers for character and player add and remove events take the affected instance as their
	/// only argument.
	/// </summary>
	public delegate void StorageCharacterAction(ICharacter character);
	public delegate void StoragePlayerAction(IPlayer player);
}
