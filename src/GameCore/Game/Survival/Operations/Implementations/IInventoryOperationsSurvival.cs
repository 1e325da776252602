/*
 * Survival counterpart of the polygon inventory operations: disposable, per-frame and bound to the
 * local player, with TryToUseAidKit added next to the open-and-collect action.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Survival.Operations.Implementations
{
    public interface IInventoryOperationsSurvival :
        IDisposable,
        IUpdatable
    {
        void Initialize(IPlayer localPlayer);
        void OpenAndCollectDropItems();
        void TryToUseAidKit();
    }
}
