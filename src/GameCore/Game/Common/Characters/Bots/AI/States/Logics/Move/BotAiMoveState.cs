/*
 * Keeps a bot walking between targets chosen by an IBotFindMoveTargetBehavior. Each update counts
 * down a random 3 to 15 second timer that raises Stopping when it runs out. Otherwise it asks for
 * a new target when there is none or when the bot is within 5 units of the current one, and raises
 * that target as Moving.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    public class BotAiMoveState : IBotAiState, IUpdatable
    {
        private const float CompleteDistanceToTargetPoint = 5.0f;
        private const float MinStopDelay = 3.0f;
        private const float MaxStopDelay = 15.0f;

        private readonly IBot _bot;
        private readonly IBotFindMoveTargetBehavior _botFindMoveTarget;

        private float _stopTimer = 0.0f;

        public BotAiMoveState(IBot bot, IBotFindMoveTargetBehavior botFindMoveTarget)
        {
            _bot = bot;
            // The timer starts in the constructor, so the first stop is measured from creation.
            _stopTimer = Random.Range(MinStopDelay, MaxStopDelay);
            _botFindMoveTarget = botFindMoveTarget;
        }

        public void CustomUpdate(float deltaTime)
        {
            _stopTimer -= deltaTime;
            if (_stopTimer <= 0.0f)
            {
                _stopTimer = Random.Range(MinStopDelay, MaxStopDelay);
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Stopping, null);
                // When a stop is raised, the target search is skipped for this update.
                return;
            }

            if (_bot.AiModel.TargetPosition == null)
            {
                FindMoveTargetPoint();
            }
            else if (Vector3.Distance(_bot.AiModel.TargetPosition.Value, _bot.Position) <= CompleteDistanceToTargetPoint)
            {
                // Reaching a target immediately requests the next one, so the bot keeps moving
                // without pausing at points.
                FindMoveTargetPoint();
            }
        }

        private void FindMoveTargetPoint()
        {
            // Passes the reach distance along. A null result leaves the current target and state
            // untouched, and the request repeats on the next update.
            var position = _botFindMoveTarget.FindMoveTargetPosition(_bot, CompleteDistanceToTargetPoint);
            if (position != null)
            {
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, position);
            }
        }
    }
}
