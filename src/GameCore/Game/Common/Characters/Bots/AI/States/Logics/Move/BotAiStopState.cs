/*
 * Holds a bot still for a random 1 to 1.5 seconds, then asks the IBotFindMoveTargetBehavior for a
 * position and raises Moving toward it.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    public class BotAiStopState : IBotAiState, IUpdatable
    {
        private const float MinStopDuration = 1.0f;
        private const float MaxStopDuration = 1.5f;
        private const float CompleteDistanceToTargetPoint = 5.0f;

        private readonly IBot _bot;
        private readonly IBotFindMoveTargetBehavior _botFindMoveTarget;

        /// <summary>
        /// Remaining pause in seconds. It is null until the first update and again after a
        /// successful move request, so each new pause starts with a fresh random duration.
        /// </summary>
        private float? _timer;

        public BotAiStopState(IBot bot, IBotFindMoveTargetBehavior botFindMoveTarget)
        {
            _bot = bot;
            _botFindMoveTarget = botFindMoveTarget;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_timer == null)
            {
                _timer = Random.Range(MinStopDuration, MaxStopDuration);
            }

            // A nullable subtraction, and _timer is never null here because of the check above.
            _timer -= deltaTime;

            if (_timer <= 0.0f)
            {
                var position = _botFindMoveTarget.FindMoveTargetPosition(_bot, CompleteDistanceToTargetPoint);
                // If no position is found, the timer stays at or below zero and the request is
                // retried on every update.
                if (position != null)
                {
                    _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, position);
                    _timer = null;
                }
            }
        }
    }
}
