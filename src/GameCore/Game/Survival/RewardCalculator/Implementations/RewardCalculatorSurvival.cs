/*
 * Builds a character's end-of-round reward from the kills it makes during the round. Initialize
 * must run first: it picks the character, subscribes to kill events and reads the kill rate and
 * base reward from config. Each qualifying kill adds kill rate times the round's time passed, so
 * later kills are worth more. CalculateReward divides that sum by the number of living characters,
 * scales it by RewardReduceCoefficient, adds the base reward and rounds up.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.RewardCalculator.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using General.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.RewardCalculator.Implementations
{
    public class RewardCalculatorSurvival : IRewardCalculator
    {
        /// <summary>
        /// Scales the shared kill sum: a sum of 160 over 4 alive becomes 160 / 4 * 0.1 = 4.
        /// </summary>
        private const float RewardReduceCoefficient = 0.1f;
        private readonly IGameRoundController _gameRoundController;
        private readonly ICharacterEvents _characterEvents;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        private readonly ICharactersStorage _charactersStorage;

        private ICharacter _player;
        private int _killRate;
        private int _battleReward;
        private float _sumKillReward;

        public RewardCalculatorSurvival(IGameRoundController gameRoundController, ICharacterEvents characterEvents, IConfigsProvider<EConfigProperty> configsProvider, ICharactersStorage charactersStorage)
        {
            _gameRoundController = gameRoundController;
            _characterEvents = characterEvents;
            _configsProvider = configsProvider;
            _charactersStorage = charactersStorage;
        }

        /// <summary>
        /// Resets the kill sum and reads both config values here, so they reflect config at
        /// Initialize time. Calling Initialize again subscribes OnKill again.
        /// </summary>
        public void Initialize(ICharacter player)
        {
            _player = player;
            _characterEvents.OnKill += OnCharacterKill;
            _killRate = _configsProvider.GetIntegerValue(EConfigProperty.SurvivalKillRate);
            _battleReward = _configsProvider.GetIntegerValue(EConfigProperty.SurvivalDefaultBattleReward);
            _sumKillReward = 0f;
        }

        private void OnCharacterKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, EHitType hitType, EWeaponType weaponType, EDamageType damageType)
        {
            // Only kills made by the chosen character while the round is in progress count;
            // assists, hit type and weapon are ignored.
            if(killer == _player && _gameRoundController.RoundInProgress)
            {
                CalculateRewardForKill();
            }
        }

        private void CalculateRewardForKill()
        {
            // Example: with a kill rate of 2, kills at time passed 30 and 50 add 60 and 100, for a
            // sum of 160.
            float time = _gameRoundController.GetTimePassed();
            float reward = _killRate * time;
            _sumKillReward += reward;
        }

        public int CalculateReward()
        {
            int charactersAliveCount = 0;
            foreach (var character in _charactersStorage.GetCharacters())
            {
                if (character.Model.IsLive)
                {
                    charactersAliveCount++;
                }
            }

            // With nobody alive, dividing by 1 keeps the kill sum finite instead of dividing by
            // zero.
            if (charactersAliveCount == 0)
                charactersAliveCount = 1;

            // Continuing the example: with 4 alive and a base of 100, 160 / 4 * 0.1 + 100 = 104,
            // and CeilToInt rounds any fraction up.
            return Mathf.CeilToInt(_sumKillReward / charactersAliveCount * RewardReduceCoefficient + _battleReward);
        }
    }
}
