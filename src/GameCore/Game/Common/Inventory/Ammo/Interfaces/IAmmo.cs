/*
 * Declares a disposable ammo inventory item whose AmmoData can be read and replaced through its
 * setter.
 */
using GameCore.Game.Common.Inventory.Ammo.Data;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.Ammo.Interfaces
{
    public interface IAmmo : IInventoryItem, IDisposable
    {
        AmmoData AmmoData { get; set; }
    }
}
