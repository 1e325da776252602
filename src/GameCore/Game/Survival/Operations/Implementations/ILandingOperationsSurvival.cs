/*
 * Per-frame, disposable landing contract; Initialize is given both the local player and the
 * survival inventory operations object.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using System;

namespace GameCore.Game.Survival.Operations.Implementations
{
    public interface ILandingOperationsSurvival :
        IUpdatable,
        IDisposable
    {
        void Initialize(IPlayer localPlayer, IInventoryOperationsSurvival inventoryOperations);
    }
}
