/*
 * Declares a disposable armor inventory item that exposes read-only ArmorData.
 */
using GameCore.Game.Common.Inventory.Armor.Data;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.Armor.Interfaces
{
    public interface IArmor : IInventoryItem, IDisposable
    {
        ArmorData ArmorData { get; }
    }
}
