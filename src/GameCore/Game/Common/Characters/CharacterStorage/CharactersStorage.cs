/*
 * Keeps the game's characters in one list and, alongside it, a second list of those characters
 * that are also players, raising events as either list changes. AddCharacter and RemoveCharacter
 * update the character list first and then sync the player list through CheckAddPlayer and
 * CheckRemovePlayer. Lookups scan the character list linearly. Dispose detaches every subscriber
 * and empties both lists.
 */
namespace GameCore.Game.Common.Characters.CharacterStorage
{
    using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
    using GameCore.Game.Common.Characters.Interfaces;
    using GameCore.Game.Common.Characters.Player.Interfaces;
    using System.Linq;
    using System.Collections.Generic;
    using System;
    
    /// <summary>
    /// A character is added at most once; duplicates and removals of unknown characters are ignored
    /// without raising events.
    /// </summary>
    public class CharactersStorage : ICharactersStorage, IDisposable
    {
        /// <summary>
        /// Holds every stored character, including players.
        /// </summary>
        private readonly IList<ICharacter> _characters;
        /// <summary>
        /// Subset of _characters that implement IPlayer, kept in step by CheckAddPlayer and
        /// CheckRemovePlayer.
        /// </summary>
        private readonly IList<IPlayer> _players;

        /// <summary>
        /// Fires only for changes to the character list, never for changes to the player list
        /// alone.
        /// </summary>
        public event Action OnChange;
        public event StorageCharacterAction OnAddCharacter;
        public event StorageCharacterAction OnRemoveCharacter;
        public event StoragePlayerAction OnAddPlayer;
        public event StoragePlayerAction OnRemovePlayer;

        public int CharactersCount => _characters.Count;
        public int PlayersCount => _players.Count;

        public CharactersStorage()
        {
            _characters = new List<ICharacter>();
            _players = new List<IPlayer>();
        }

        public void AddCharacter(ICharacter character)
        {
            if (character == null)
            {
                throw new Exception("Error. Player should not be null");
            }
            
            if (!_characters.Contains(character))
            {
                _characters.Add(character);
                // OnChange fires before OnAddCharacter, so general listeners see the new count
                // first.
                OnChange?.Invoke();
                OnAddCharacter?.Invoke(character);
            }

            // Runs even when the character was already stored, so a player missing from _players
            // is still added.
            CheckAddPlayer(character);
        }
        
        private void CheckAddPlayer(ICharacter character)
        {
            if (character is IPlayer player && !_players.Contains(player))
            {
                _players.Add(player);
                OnAddPlayer?.Invoke(player);
            }
        }

        public void RemoveCharacter(ICharacter character)
        {
            if (character == null)
            {
                throw new Exception("Error. Player should not be null");
            }
            
            if (_characters.Contains(character))
            {
                _characters.Remove(character);
                OnChange?.Invoke();
                OnRemoveCharacter?.Invoke(character);
            }

            // Runs even when the character was not in the list, so a stray player entry is still
            // removed.
            CheckRemovePlayer(character);
        }
        
        private void CheckRemovePlayer(ICharacter character)
        {
            if (character is IPlayer player && _players.Contains(player))
            {
                _players.Remove(player);
                OnRemovePlayer?.Invoke(player);
            }
        }

        public IEnumerable<ICharacter> GetCharacters()
        {
            // Returns the backing list itself, so it reflects later adds and removes, and changing
            // the storage while enumerating it throws.
            return _characters;
        }
        
        public IEnumerable<IPlayer> GetPlayers()
        {
            return _players;
        }

        public ICharacter GetCharacterById(int id)
        {
            // Returns the first character with a matching Id, or null if none matches.
            return _characters.FirstOrDefault(p => p.Id == id);
        }

        public ICharacter GetLocalCharacter()
        {
            // Bots are skipped even when flagged local; null when no local non-bot character
            // exists.
            return _characters.FirstOrDefault(p => p.IsLocal && !p.IsBot);
        }

        public void Dispose()
        {
            OnChange = null;
            OnAddCharacter = null;
            OnRemoveCharacter = null;
            OnAddPlayer = null;
            OnRemovePlayer= null;
            _characters.Clear();
            _players.Clear();
        }
    }
}
