/*
 * Declares an inventory split into four groups: a dedicated weapon group, plus generic advanced
 * groups for ammo, armor and aid kits. ItemsCount and GetAllIInventoryItemData work at the level
 * of the whole inventory rather than per group.
 */
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventory : IDisposable
    {
        int ItemsCount { get; }

        IInventoryWeaponGroup Weapons { get; }
        IInventoryGroupAdvanced<IAmmo> Ammos { get; }
        IInventoryGroupAdvanced<IArmor> Armor { get; }
        IInventoryGroupAdvanced<IAidKit> AidKits { get; }

        IEnumerable<IInventoryItemData> GetAllIInventoryItemData();
    }
}
