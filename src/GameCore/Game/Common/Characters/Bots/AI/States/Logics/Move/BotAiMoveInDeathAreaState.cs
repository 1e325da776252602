/*
 * Moves a bot between spawn points that lie within the death-area controller's radius, pausing at
 * random intervals. A stop timer of 3 to 15 seconds interrupts movement by raising Stopping.
 * Otherwise a new point is requested when the bot has no target, when it has reached a target that
 * is no longer in the radius, or when a once-per-second check finds the target outside the radius.
 * New points are only raised as Moving events. The TargetPosition read here changes only through
 * the model's SetCurrentAiMoveState, which this class does not call.
 */
using GameCore.Game.Common.Characters.Bots.AI.Enums;
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.DeathArea.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using System.Linq;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.States.Logics.Move
{
    class BotAiMoveInDeathAreaState : IBotAiState, IUpdatable
    {
        /// <summary>
        /// A target counts as reached within 5 units, and candidate points closer than this to the
        /// bot are skipped.
        /// </summary>
        private const float CompleteDistanceToTargetPoint = 5.0f;
        private const float MinStopDelay = 3.0f;
        private const float MaxStopDelay = 15.0f;
        /// <summary>
        /// Interval in seconds between the periodic radius checks on the current target.
        /// </summary>
        private const float CheckPointTimerValue = 1.0f;

        private readonly IBot _bot;
        private readonly ISpawnPointProvider _pointProvider;
        private readonly IDeathAreaController _deathAreaController;

        private float _stopTimer = 0.0f;
        private float _checkPointTimer;

        public BotAiMoveInDeathAreaState(IBot bot, ISpawnPointProvider spawnPointProvider, IDeathAreaController deathAreaController)
        {
            _bot = bot;
            _pointProvider = spawnPointProvider;
            _deathAreaController = deathAreaController;
            // The timer starts at construction, so the first stop comes 3 to 15 seconds after the
            // state is created, not after its first update.
            _stopTimer = Random.Range(MinStopDelay, MaxStopDelay);
            _checkPointTimer = CheckPointTimerValue;
        }

        public void CustomUpdate(float deltaTime)
        {
            _stopTimer -= deltaTime;
            if (_stopTimer <= 0.0f)
            {
                _stopTimer = Random.Range(MinStopDelay, MaxStopDelay);
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Stopping, null);
                // Returning skips the target search and the periodic check for this update.
                return;
            }

            if (_bot.AiModel.TargetPosition == null)
            {
                FindMoveTargetPoint();
            }
            else if (Vector3.Distance(_bot.AiModel.TargetPosition.Value, _bot.Position) <= CompleteDistanceToTargetPoint)
            {
                // A reached target that is still inside the radius is kept, so the bot stays near
                // it until the next stop or radius check.
                if (!_deathAreaController.CheckPointInRadius(_bot.AiModel.TargetPosition.Value))
                {
                    FindMoveTargetPoint();
                }
            }

            // This check catches targets that leave the radius before the bot gets within 5 units
            // of them.
            _checkPointTimer -= deltaTime;
            if (_checkPointTimer <= 0.0f)
            {
                _checkPointTimer = CheckPointTimerValue;
                if (_bot.AiModel.TargetPosition != null)
                {
                    if (!_deathAreaController.CheckPointInRadius(_bot.AiModel.TargetPosition.Value))
                    { 
                        FindMoveTargetPoint();
                    }
                }
            }
        }

        /// <summary>
        /// If no point qualifies, nothing is raised and the search repeats on a later update.
        /// </summary>
        private void FindMoveTargetPoint()
        {
            // Shuffle reorders the array from ToArray in place.
            var spawnPoint = FindTargetSpawnPoint(_pointProvider.GetAllSpawnPoints().ToArray());
            if (spawnPoint != null)
            { 
                _bot.AiModel.RaiseCurrentAiMoveState(EBotAiState.Moving, spawnPoint.Position);
            }
        }

        /// <summary>
        /// Returns the first point, in random order, that is more than 5 units from the bot and
        /// inside the radius. Returns null for an empty list or when no point qualifies.
        /// </summary>
        private SpawnPointInfo FindTargetSpawnPoint(SpawnPointInfo[] spawnPointInfo)
        {
            if (spawnPointInfo.Length > 0)
            {
                Shuffle(spawnPointInfo);

                foreach (var point in spawnPointInfo)
                {
                    if (Vector3.Distance(point.Position, _bot.Position) > CompleteDistanceToTargetPoint)
                    {
                        if (_deathAreaController.CheckPointInRadius(point.Position))
                        {
                            return point;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Swaps each slot with a slot picked from the whole array. The integer Random.Range
        /// excludes its upper bound, so rnd stays within 0 to Length - 1.
        /// </summary>
        private void Shuffle<T>(T[] array)
        {
            for (int i = 0; i < array.Length; i++)
            {
                int rnd = Random.Range(0, array.Length);
                var temp = array[i];
                array[i] = array[rnd];
                array[rnd] = temp;
            }
        }
    }
}
