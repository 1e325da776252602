/*
 * Declares a usable aid-kit inventory item. StartUse begins use and takes a callback with two ints
 * and a float. InUse and Progress report the current use, and StopUse ends it.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Data;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    public interface IAidKit : IInventoryItem, IUpdatable, IDisposable
    {
        bool InUse { get; }
        float Progress { get; }
        AidKitData AidKitData { get; }

        void StartUse(Action<int, int, float> onFinishUse);
        void StopUse();
    }
}
