/*
 * Picks random spawn points as roam targets for bots, from a list copied once at construction.
 */
using GameCore.Game.Common.Characters.Bots.AI.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using General.Interfaces;
using System.Linq;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Controllers
{
    public class BotFindMoveTargetBehavior : IBotFindMoveTargetBehavior
    {
        private readonly SpawnPointInfo[] _spawnPoints;

        public BotFindMoveTargetBehavior(ISpawnPointProvider spawnPointProvider)
        {
            _spawnPoints = spawnPointProvider.GetAllSpawnPoints().ToArray();
        }

        /// <summary>
        /// Makes Length random draws with replacement and returns the first point strictly farther
        /// than minDistance. Draws can repeat, so with 4 points it may return null even when one
        /// qualifies; with no points it returns null.
        /// </summary>
        public Vector3? FindMoveTargetPosition(IBot bot, float minDistance)
        {
            for (int i = 0; i < _spawnPoints.Length; i++)
            {
                int randomItem = Random.Range(0, _spawnPoints.Length);
                SpawnPointInfo randomSpawnPoint = _spawnPoints[randomItem];

                if (Vector3.Distance(randomSpawnPoint.Position, bot.Position) > minDistance)
                {
                    return randomSpawnPoint.Position;
                }
            }

            return null;
        }
    }
}
