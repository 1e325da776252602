/*
 * Chooses an aim target for a bot that holds a weapon. While no candidate exists, each update
 * searches the character storage for the nearest live character within AttackDistance that is in
 * line of sight. Once a candidate exists, each update counts down a random delay of
 * MinDelayLockTarget to MaxDelayLockTarget seconds. When the delay ends and the candidate is still
 * alive and in range, the model is told, then set, to AttacksTarget with that character. A
 * candidate that dies or leaves range during the delay is discarded, and the search runs again in
 * the same update.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.States.Logics.Aim
{
    class BotAiFindTargetState : IBotAiState, IUpdatable
    {
        private const float AttackDistance = 60.0f;
        private const float MinDelayLockTarget = 0.5f;
        private const float MaxDelayLockTarget = 1.5f;

        private readonly IBot _bot;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityAPI _unityAPI;
        private readonly int _layerToIgnore;
        /// <summary>
        /// The same head-height offset as in the attack state, applied to both ends of the
        /// linecast.
        /// </summary>
        private Vector3 UpOffset = Vector3.up * 1.6f;

        /// <summary>
        /// The candidate waiting out its lock delay. It is null while searching.
        /// </summary>
        private ICharacter _delayTargetCharacter = null;
        private float _delayLockTargetTimer = 0.0f;

        public BotAiFindTargetState(IBot bot, ICharactersStorage charactersStorage, IUnityAPI unityAPI)
        {
            _bot = bot;
            _charactersStorage = charactersStorage;
            _unityAPI = unityAPI;
            // Linecasts ignore the Player and Invisible Obstacle layers, so objects on those
            // layers never count as blocking the view.
            _layerToIgnore = ~(1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("Invisible Obstacle"));
        }

        public void CustomUpdate(float deltaTime)
        {
            // Without a weapon the state does nothing, and any pending candidate and its timer are
            // kept as they are.
            if (!_bot.WeaponsContainer.HasWeapon)
            {
                return;
            }

            // While waiting, only liveness and distance are rechecked, not line of sight. This
            // distance test is strict, while the search accepts a distance of exactly
            // AttackDistance.
            if (_delayTargetCharacter != null && _delayTargetCharacter.Model.IsLive && Vector3.Distance(_bot.Position, _delayTargetCharacter.Position) < AttackDistance)
            {
                _delayLockTargetTimer -= deltaTime;
                if (_delayLockTargetTimer <= 0.0f)
                {
                    _bot.AiModel.RaiseCurrentAiAimState(EBotAiState.AttacksTarget, _delayTargetCharacter);
                    _bot.AiModel.SetCurrentAiAimState(EBotAiState.AttacksTarget, _delayTargetCharacter);
                    // Clearing the candidate means that if this state keeps updating, the next
                    // update starts a new search.
                    _delayTargetCharacter = null;
                }
            }
            else
            {
                _delayTargetCharacter = null;
                var targetCharacter = FindTargetCharacters(_charactersStorage.GetCharacters());
                if (targetCharacter != null)
                {
                    _delayTargetCharacter = targetCharacter;
                    // Unity's float Random.Range includes both ends, so the delay lies between 0.5
                    // and 1.5 seconds.
                    _delayLockTargetTimer = Random.Range(MinDelayLockTarget, MaxDelayLockTarget);
                }
            }
        }

        /// <summary>
        /// Returns the nearest live character other than the bot that is within AttackDistance and
        /// has a clear linecast, or null if there is none. The linecast runs only for characters
        /// nearer than the best found so far. Example: characters at 30 (blocked), 20 (clear) and
        /// 50 units give the one at 20, since the linecast rejects the 30 and the 50 is not nearer
        /// than 20.
        /// </summary>
        private ICharacter FindTargetCharacters(IEnumerable<ICharacter> characters)
        {
            ICharacter result = null;
            var distance = float.MaxValue;

            var position = _bot.Position;
            foreach (var character in characters)
            {
                if (character == _bot || !character.Model.IsLive)
                {
                    continue;
                }

                var currentDistance = Vector3.Distance(character.Position, position);
                if (currentDistance <= AttackDistance)
                {
                    if (currentDistance < distance)
                    {
                        if (!CheckLinecastToPosition(position, character.Position))
                        {
                            distance = currentDistance;
                            result = character;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// True when something on a tested layer lies between the two head-height points, meaning
        /// the view is blocked.
        /// </summary>
        private bool CheckLinecastToPosition(Vector3 botPosition, Vector3 position)
        {
            return _unityAPI.PhysicsLinecast(botPosition + UpOffset, position + UpOffset, _layerToIgnore);
        }
    }
}
