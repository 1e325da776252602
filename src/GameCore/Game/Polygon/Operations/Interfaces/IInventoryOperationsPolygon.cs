/*
 * Disposable, per-frame contract for polygon-mode inventory operations. Initialize binds it to the
 * local player, and it has one action that opens and collects drop items.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Polygon.Operations.Interfaces
{
    public interface IInventoryOperationsPolygon :
        IDisposable,
        IUpdatable
    {
        void Initialize(IPlayer localPlayer);
        void OpenAndCollectDropItems();
    }
}
