/*
 * Samples the battle's bot and player counts once per second while a round is in progress and
 * pushes them into the battle-finish controller. Initialize must run before CustomUpdate, which
 * the update loop drives with frame time. Dispose clears the timer; once it is null, the countdown
 * stays null and no more samples are taken.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using General.AnalyticsEvents.Interfaces;
using UnityEngine;

namespace General.AnalyticsEvents.Implementations
{
    public class AnalyticsBattleFinishCharactersCalculator
        : IAnalyticsBattleFinishCharactersCalculator, IUpdatable, IDisposable
    {
        private const float TimerUpdateValue = 1f;
        
        private readonly ICharactersStorage _charactersStorage;
        
        private IAnalyticsBattleFinishController _analyticsBattleFinishController;
        private Func<bool> _roundInProgressFunc;

        private float? _timer;

        public AnalyticsBattleFinishCharactersCalculator(ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public void Initialize(IAnalyticsBattleFinishController analyticsBattleFinishController, Func<bool> roundInProgressFunc)
        {
            _analyticsBattleFinishController = analyticsBattleFinishController;
            _roundInProgressFunc = roundInProgressFunc;

            _timer = TimerUpdateValue;
        }

        public void CustomUpdate(float deltaTime)
        {
            // The timer counts down only during a round, so time between rounds does not trigger a
            // sample.
            if (!_roundInProgressFunc())
            {
                return;
            }
            
            _timer -= deltaTime;
            if (_timer.HasValue && _timer <= 0)
            {
                _timer = TimerUpdateValue;
                
                var playersCount = _charactersStorage.PlayersCount;
                // Bots are the characters that are not players: 20 characters with 3 players gives
                // 17 bots. The controller clamps a negative result to zero.
                var botsCount = _charactersStorage.CharactersCount - playersCount;
                _analyticsBattleFinishController.SetBalance(botsCount, playersCount);
            }
        }

        public void Dispose()
        {
            _timer = null;
        }
    }
}
