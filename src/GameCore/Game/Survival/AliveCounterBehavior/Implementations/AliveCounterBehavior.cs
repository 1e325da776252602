/*
 * Keeps a deduplicated list of living characters and a CurrentAlive count that always moves with
 * it. Initialize hooks the spawn and die events of every existing and later-added character,
 * removes characters taken out of storage, and starts a 2-second timer. After CustomUpdate runs
 * the timer out, a single sweep adds characters whose model is live, plus the local non-bot player
 * whatever their state. MaxCharactersCount holds only what SetMaxCharactersCount stores, and is 0
 * until then.
 */
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.AliveCounterBehavior.Implementations
{
    public class AliveCounterBehavior : IAliveCounterBehavior, IUpdatable
    {
        private const float AliveCharactersCountTimerDelay = 2f;

        private readonly ICharactersStorage _charactersStorage;
        private readonly IList<ICharacter> _aliveCharacters;

        /// <summary>
        /// Seconds left before the one-time sweep. Null means Initialize has not run yet or the
        /// sweep is already done.
        /// </summary>
        private float? _aliveTimerDelay;

        public int CurrentAlive { get; private set; }
        public int MaxCharactersCount { get; private set; }

        public AliveCounterBehavior(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
            _aliveCharacters = new List<ICharacter>();
        }

        public void Initialize()
        {
            _aliveTimerDelay = AliveCharactersCountTimerDelay;
            
            foreach (var character in _charactersStorage.GetCharacters())
            {
                OnAddCharacter(character);
            }
            
            _charactersStorage.OnAddCharacter += OnAddCharacter;
            _charactersStorage.OnRemoveCharacter += OnRemoveCharacter;
        }

        public void SetMaxCharactersCount(int maxCharactersCount)
        {
            MaxCharactersCount = maxCharactersCount;
        }

        public IEnumerable<ICharacter> GetAliveCharacters()
        {
            return _aliveCharacters;
        }

        private void StartAliveCharactersCountCalculating()
        {
            foreach (var character in _charactersStorage.GetCharacters())
            {
                // The local human player counts as alive here even if the model is not live yet.
                if (character.Model.IsLive || (character.IsLocal && !character.IsBot))
                {
                    AddToAliveCharactersList(character);
                }
            }
        }

        private void OnAddCharacter(ICharacter character)
        {
            // The handlers capture the character, so each spawn or death updates the list for that
            // instance.
            character.OnSpawn += () =>
            {
                AddToAliveCharactersList(character);
            };
            
            character.OnDie += () =>
            {
                RemoveFromAliveCharactersList(character);
            };
        }

        private void OnRemoveCharacter(ICharacter character)
        {
            RemoveFromAliveCharactersList(character);
        }

        private void AddToAliveCharactersList(ICharacter character)
        {
            // The Contains check keeps the list free of duplicates when a spawn event and the
            // sweep both add the same character. CurrentAlive therefore stays equal to the list
            // length.
            if(!_aliveCharacters.Contains(character))
            {
                _aliveCharacters.Add(character);
                CurrentAlive++;
            }
        }

        private void RemoveFromAliveCharactersList(ICharacter character)
        {
            if(_aliveCharacters.Contains(character))
            {
                _aliveCharacters.Remove(character);
                CurrentAlive--;
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // Example: with a deltaTime of 0.5, the 2-second delay reaches 0 on the fourth update.
            // The sweep then runs once and the timer becomes null.
            if (_aliveTimerDelay != null)
            {
                _aliveTimerDelay -= deltaTime;
                if (_aliveTimerDelay <= 0f)
                {
                    _aliveTimerDelay = null;
                    StartAliveCharactersCountCalculating();
                }
            }
        }
    }
}
