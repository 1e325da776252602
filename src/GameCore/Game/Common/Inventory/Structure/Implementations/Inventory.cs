/*
 * Bundles four item groups (weapons, ammo, armor and aid kits) into one inventory that passes
 * counting, item-data collection and disposal on to each group. The groups are built elsewhere and
 * handed in. The inventory keeps no items of its own, so every query reads the groups' current
 * state.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class Inventory : IInventory
    {
        /// <summary>
        /// Parameters come in the order weapons, ammo, aid kits, armor, which differs from the
        /// property order, so callers must pass aid kits before armor.
        /// </summary>
        public Inventory(IInventoryWeaponGroup weapons, IInventoryGroupAdvanced<IAmmo> ammos,
            IInventoryGroupAdvanced<IAidKit> aidkids, IInventoryGroupAdvanced<IArmor> armor)
        {
            Weapons = weapons;
            Ammos = ammos;
            AidKits = aidkids;
            Armor = armor;
        }

        public IInventoryWeaponGroup Weapons { get; }

        public IInventoryGroupAdvanced<IAmmo> Ammos { get; }

        public IInventoryGroupAdvanced<IArmor> Armor { get; }

        public IInventoryGroupAdvanced<IAidKit> AidKits { get; }

        /// <summary>
        /// Sums the four groups' counts on every read; no total is cached.
        /// </summary>
        public int ItemsCount => Ammos.ItemsCount + Weapons.ItemsCount + Armor.ItemsCount + AidKits.ItemsCount;

        /// <summary>
        /// Builds a new list on each call in the fixed order ammo, weapons, armor, aid kits. The
        /// result is a snapshot that later group changes do not alter.
        /// </summary>
        public IEnumerable<IInventoryItemData> GetAllIInventoryItemData()
        {
            var items = new List<IInventoryItemData>();

            items.AddRange(Ammos.GetContainsItems().Select(i => i.Data));
            items.AddRange(Weapons.GetContainsItems().Select(i => i.Data));
            items.AddRange(Armor.GetContainsItems().Select(i => i.Data));
            items.AddRange(AidKits.GetContainsItems().Select(i => i.Data));

            return items;
        }

        /// <summary>
        /// The null-conditional calls let disposal continue past any group that was passed in as
        /// null.
        /// </summary>
        public void Dispose()
        {
            Weapons?.Dispose();
            Ammos?.Dispose();
            Armor?.Dispose();
            AidKits?.Dispose();
        }
    }
}
