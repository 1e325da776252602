/*
 * Computes the local player's internal and public danger for a survival session, using the Elo
 * expected-score term 1/(1+10^((opponent − own)/400)) weighted by a rank factor. Kill events drive
 * the stored state. Each kill or death that involves the local player adds an intermediate
 * internal value. Every kill except the local player's death at another character's hands records
 * the victim's internal and public danger. GetInternalDanger averages the stored values together
 * with a fresh value against those victims, while GetPublicDanger uses only the victims' average.
 * Initialize must run before kills arrive so the bot defaults are set, and Dispose removes the
 * kill subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.RankCalculator.Interfaces;
using GameCore.Game.DangerCalculator.Interfaces;
using GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using General.Enums;
using UnityEngine;

namespace GameCore.Game.DangerCalculator.Implementations
{
    public class DangerCalculatorSurvival : IDangerCalculator, IDisposable
    {
        private readonly Shared.SharedData _sharedData;
        private readonly ICharacterEvents _characterEvents;
        private readonly IRankCalculator _rankCalculator;
        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
        
        /// <summary>
        /// Intermediate internal dangers: one from each kill or death of the local player, plus one
        /// from each GetInternalDanger call.
        /// </summary>
        private readonly IList<float> _internalDangerValues;
        /// <summary>
        /// Danger of every recorded victim. Their mean serves as the opponent rating in the "last"
        /// and public formulas.
        /// </summary>
        private readonly IList<float> _previouslyKilledInternalDangers;
        private readonly IList<float> _previouslyKilledPublicDangers;

        private ICharacter _localPlayer;
        /// <summary>
        /// Rating given to any bot opponent. It is copied from the local player's own shared danger
        /// when Initialize runs.
        /// </summary>
        private int _internalDangerForEveryBot;
        private int _publicDangerForEveryBot;
        
        public DangerCalculatorSurvival(Shared.SharedData sharedData, ICharacterEvents characterEvents, IAliveCounterBehavior aliveCounterBehavior, 
                                        IRankCalculator rankCalculator, IConfigsProvider<EConfigProperty> configsProvider)
        {            
            _sharedData = sharedData;
            _characterEvents = characterEvents;
            _rankCalculator = rankCalculator;
            _aliveCounterBehavior = aliveCounterBehavior;
            _configsProvider = configsProvider;
            
            _internalDangerValues = new List<float>();
            _previouslyKilledInternalDangers = new List<float>();
            _previouslyKilledPublicDangers = new List<float>();

            // Subscribed in the constructor, so kills are collected even before Initialize. Until
            // then the bot defaults are 0 and _localPlayer is null.
            _characterEvents.OnKill += OnKill;
        }

        public void Initialize(ICharacter localPlayer)
        {
            _localPlayer = localPlayer;
            // Bots take the local player's own rating, so against a bot r0b equals r0. The
            // exponent is then 0 and the expected term is 1/(1+1) = 0.5.
            _internalDangerForEveryBot = _sharedData.PlayerDangerInternal;
            _publicDangerForEveryBot = _sharedData.PlayerDangerPublic;
        }

        /// <summary>
        /// Each call appends a new "last" value before averaging, so repeated calls shift the
        /// result. Example: stored [1000, 1020] plus new 1010 gives a mean of 1010. The count is
        /// never zero here because a value was just added.
        /// </summary>
        public int GetInternalDanger()
        {
            float internalDanger = CalculateLastInternalDanger();
            _internalDangerValues.Add(internalDanger);
            
            float intermediateInternalDanger = _internalDangerValues
                .Sum() / _internalDangerValues.Count;
            
            // NaN or infinity throws before clamping. Negatives become 0, and the result is
            // floored, so 1012.7 becomes 1012.
            CheckDangerValue(intermediateInternalDanger);

            if (intermediateInternalDanger < 0)
            {
                intermediateInternalDanger = 0f;
            }
            
            return Mathf.FloorToInt(intermediateInternalDanger);
        }

        /// <summary>
        /// Stores nothing, so repeated calls with unchanged state return the same value.
        /// </summary>
        public int GetPublicDanger()
        {
            float publicDanger = CalculatePublicDanger();
            
            CheckDangerValue(publicDanger);
            
            if (publicDanger < 0)
            {
                publicDanger = 0f;
            }
            
            return Mathf.FloorToInt(publicDanger);
        }
        
        private void OnKill(ICharacter killer, ICharacter killed, IEnumerable<ICharacter> assists, 
                            EHitType hitType, EWeaponType weaponType, EDamageType damageType)
        {
            // A suicide (killer == killed == local player) sets neither flag, so it adds no
            // intermediate value but is still recorded as a victim below.
            bool isKilledByEnemy =  killer != _localPlayer && killed == _localPlayer;
            bool isKillEnemy = killer == _localPlayer && killed != _localPlayer;
            
            if (isKillEnemy)
            {
                // s = 1 marks a win for the local player; s = 0 below marks a loss. The opponent
                // rating is the bot default or the other character's stored internal danger.
                int state = 1;
                int r0b = killed.IsBot ? _internalDangerForEveryBot : killed.StatisticContainer.InternalDanger;
                float intermediateInternalDanger = CalculateIntermediateInternalDanger(state, r0b);
                _internalDangerValues.Add(intermediateInternalDanger);
            }
            else if (isKilledByEnemy)
            {
                int state = 0;
                int r0b = killer.IsBot ? _internalDangerForEveryBot : killer.StatisticContainer.InternalDanger;
                float intermediateInternalDanger = CalculateIntermediateInternalDanger(state, r0b);
                _internalDangerValues.Add(intermediateInternalDanger);
            }

            // Victims are recorded for kills between other characters too, and not only for the
            // local player's own kills.
            if(!isKilledByEnemy)
            {
                if (killed.IsBot)
                {
                    _previouslyKilledInternalDangers.Add(_internalDangerForEveryBot);
                    _previouslyKilledPublicDangers.Add(_publicDangerForEveryBot);
                }
                else
                {
                    _previouslyKilledInternalDangers.Add(killed.StatisticContainer.InternalDanger);
                    _previouslyKilledPublicDangers.Add(killed.StatisticContainer.PublicDanger);
                }
            }
        }

        /// <summary>
        /// Высчитывает промежуточную внутреннюю опасность.
        /// </summary>
        /// <remarks>
        /// Формула: i = r0 + (M - k) * (1 - 1 / (1 + 10^((r0b - r0) / 400)))
        /// Где:
        /// i - промежуточная внутренняя опасность
        /// r0 - внутренняя опасность локального игрока в игровой сессии
        /// M - значение персонажей на сервере
        /// k - рейтинг локального игрока
        /// s - состояние локального игрока. 1 - убил другого игрока, 0 - убит другим игроком
        /// r0b - внутренняя опасность убитого игрока/убийцы
        /// </remarks>
        private float CalculateIntermediateInternalDanger(int s, float r0b)
        {
            // Для временного поддержания всегда живых ботов.
            var maxCharactersCount = _aliveCounterBehavior.MaxCharactersCount == 0
                ? _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival)
                : _aliveCounterBehavior.MaxCharactersCount;
            // On a death the weight is the rank k itself; on a kill it is M − k. Example: r0 = r0b
            // = 1000, M = 20, k = 5. A kill gives 1000 + 15·(1 − 0.5) = 1007.5, and a death gives
            // 1000 + 5·(0 − 0.5) = 997.5.
            var rank = s == 0
                ? _rankCalculator.CalculateRank()
                : maxCharactersCount - _rankCalculator.CalculateRank();
            
            // r0 is read fresh from shared data on every call and does not depend on the
            // accumulated values.
            float r0 = _sharedData.PlayerDangerInternal;
            
            float powRis10 = (r0b - r0) / 400;
            return r0 + rank * (s - 1 / (1 + Mathf.Pow(10, powRis10)));
        }
        
        /// <summary>
        /// Высчитывает последнюю внутреннюю опасность.
        /// </summary>
        /// <remarks>
        /// Формула: i = r0 + (M - k) * (1 - 1 / (1 + 10^((r0b - r0) / 400)))
        /// Где:
        /// i - последняя внутренняя опасность
        /// r0 - внутренняя опасность локального игрока на серкере
        /// M - значение персонажей на сервере
        /// k - рейтинг локального игрока
        /// s - состояние локального игрока. 1 - убил другого игрока
        /// r0b - внутренняя опасность убитого игрока
        /// </remarks>
        private float CalculateLastInternalDanger()
        {
            // A MaxCharactersCount of 0 falls back to the configured survival maximum.
            var maxCharactersCount = _aliveCounterBehavior.MaxCharactersCount == 0
                ? _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival)
                : _aliveCounterBehavior.MaxCharactersCount;
            float r0 = _sharedData.PlayerDangerInternal;
            // With no recorded victims, r0b is 0. For r0 = 1000 the exponent is −2.5, the expected
            // term is about 0.9968, and the gain is tiny (about 0.05 with a weight of 15).
            float r0b = _previouslyKilledInternalDangers.Count == 0
                ? 0
                : _previouslyKilledInternalDangers.Sum() / _previouslyKilledInternalDangers.Count;
            // Always weighted as a win (s = 1) against the average victim, scaled by M − k.
            int rank = maxCharactersCount - _rankCalculator.CalculateRank();
            int s = 1;
            
            float powRis10 = (r0b - r0) / 400;
            return r0 + rank * (s - 1 / (1 + Mathf.Pow(10, powRis10)));
        }
        
        /// <summary>
        /// Высчитывает публичную опасность
        /// </summary>
        /// <remarks>
        /// Формула: i = r01 + 20(((M - k) / (M - 1)) * (1 - 1 / (1 + 10^((r0b - r01) / 400))))
        /// Где:
        /// i - публичная опасность
        /// r01 - публичная опасность локального игрока на серкере
        /// M - значение персонажей на сервере
        /// k - рейтинг локального игрока
        /// r0b - публичная опасность убитого игрока
        /// </remarks>
        private float CalculatePublicDanger()
        {
            var maxCharactersCount = _aliveCounterBehavior.MaxCharactersCount == 0
                ? _configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival)
                : _aliveCounterBehavior.MaxCharactersCount;

            float r01 = _sharedData.PlayerDangerPublic;
            
            float r0b = _previouslyKilledPublicDangers.Count == 0
                ? 0
                : _previouslyKilledPublicDangers.Sum() / _previouslyKilledPublicDangers.Count;

            // Normalised rank (M − k)/(M − 1), which runs from 1 for rank 1 down to 0 for rank M.
            // It is forced to 0 when M ≤ 1 to avoid dividing by zero.
            float rank = maxCharactersCount - 1 > 0 
                ? (float)(maxCharactersCount - _rankCalculator.CalculateRank()) / (maxCharactersCount - 1)
                : 0;
            float powRis10 = (r0b - r01) / 400;
            // Computed as 20·(normalised rank − expected term). Example: r01 = r0b = 1000, M = 20.
            // Rank 1 gives 1000 + 20·(1 − 0.5) = 1010, and rank 20 gives 990.
            return r01 + 20 * (rank - 1 / (1 + Mathf.Pow(10, powRis10)));
        }

        /// <summary>
        /// Guards both public getters against NaN or infinite results, for example from an
        /// overflowing power, by throwing a plain Exception.
        /// </summary>
        private void CheckDangerValue(float dangerToCheck)
        {
            if (Single.IsNaN(dangerToCheck) || Single.IsInfinity(dangerToCheck))
            {
                throw new Exception($"Error. Danger value: {dangerToCheck} is not valid.");
            }
        }

        /// <summary>
        /// Removes the handler added in the constructor, so no later kills alter the stored lists.
        /// </summary>
        public void Dispose()
        {
            _characterEvents.OnKill -= OnKill;
        }
    }
}
