/*
 * Declares a strategy that finds a move target for a bot given a minimum distance. The nullable
 * result allows for finding none.
 */
using GameCore.Game.Common.Characters.Bots.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.AI.Interfaces
{
    public interface IBotFindMoveTargetBehavior
    {
        Vector3? FindMoveTargetPosition(IBot bot, float minDistance);
    }
}
