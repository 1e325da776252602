/*
 * Builds drop items: it rolls loot for a start box, serialises it, spawns a pooled view and binds
 * a new DropItem to that view. Both public overloads that take a position go through Create, which
 * spawns the "DropItem" prefab under the "_DropItemsParent" object when it exists, binds the item
 * and places it. A returned item is not registered with the mediator or announced over the network
 * yet; callers do that with Build and the sync manager.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Controllers;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Implementations;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.DropItems.Items.Views;
using GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using General.Pool.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemFactory : IDropItemFactory
    {
        private const string DropItemPrefabName = "DropItem";
        private const string DropItemsParentName = "_DropItemsParent";

        private readonly IPoolWrapper _poolWrapper;
        private readonly IGameObjectParentStorage _parentStorage;
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IAmmoDataProvider _ammoDataProvider;
        private readonly IArmorDataProvider _armorDataProvider;
        private readonly IAidKitsDataProvider _aidKitsDataProvider;
        private readonly IInventoryItemFactory _inventoryItemFactory;

        public DropItemFactory(IPoolWrapper poolWrapper, IGameObjectParentStorage parentStorage, IWeaponDataProvider weaponDataProvider,
            IAmmoDataProvider ammoDataProvider, IArmorDataProvider armorDataProvider, IAidKitsDataProvider aidKitsDataProvider,
            IInventoryItemFactory inventoryItemFactory)
        {
            _inventoryItemFactory = inventoryItemFactory;
            _poolWrapper = poolWrapper;
            _parentStorage = parentStorage;
            _weaponDataProvider = weaponDataProvider;
            _ammoDataProvider = ammoDataProvider;
            _armorDataProvider = armorDataProvider;
            _aidKitsDataProvider = aidKitsDataProvider;
        }

        // A start box holds a random weapon with a clip of its ammo, and armor and aid kits by their chance to drop.
        public IDropItem CreateDropStartItem()
        {
            // The weapon is always present and is the first entry, with a quantity of 1.
            var weaponData = _weaponDataProvider.GetWeaponData(_weaponDataProvider.GetRandomWeaponKey());
            var items = new List<InventoryItemData> { new InventoryItemData(weaponData.WeaponName, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1) };

            // Ammo is added only when the weapon names a bullet type and the provider returns data
            // for it.
            var ammoData = string.IsNullOrEmpty(weaponData.BulletName) ? null : _ammoDataProvider.GetAmmoData(weaponData.BulletName);
            if (ammoData != null)
                items.Add(new InventoryItemData(ammoData.Name, ammoData.Icon, EInventoryItemType.Ammo, ammoData.Quantity));

            // Each armor gets a fresh roll in list order and the first success wins, so there is
            // at most one armor and earlier entries are favoured: with two armors at chance 0.5,
            // the first drops half the time, the second a quarter, and none a quarter.
            var armorData = _armorDataProvider.GetAllArmorsData().FirstOrDefault(armor => Random.value < armor.ChanceToDrop);
            if (armorData != null)
                items.Add(new InventoryItemData(armorData.Name, armorData.Icon, EInventoryItemType.Armor, armorData.RestoredArmor));

            // Aid kits are rolled independently, so any number of them, none included, can be
            // added.
            foreach (var aidKitData in _aidKitsDataProvider.GetAllAidKitsData().Where(aidKit => Random.value < aidKit.ChanceToDrop))
                items.Add(new InventoryItemData(aidKitData.Name, aidKitData.Icon, EInventoryItemType.AidKit, aidKitData.Quantity));

            // Items are joined with '#', the separator DropItem splits on. The box is created at
            // the origin, and SpawnStartItem moves it to its spawn point afterwards.
            return CreateDropStartItem(Vector3.zero, string.Join("#", items.Select(item => item.Serialize())));
        }

        public IDropItem CreateDropStartItem(Vector3 position, string value)
        {
            // The type is what the receiving sync manager uses to decide which of these two
            // methods rebuilds the item.
            return Create(EDropItemType.WeaponBackpackStart, position, value);
        }

        public IDropItem CreateDropCharacterItem(Vector3 position, string value)
        {
            return Create(EDropItemType.WeaponBackpackPlayer, position, value);
        }

        private IDropItem Create(EDropItemType itemType, Vector3 position, string value)
        {
            var parent = _parentStorage.GetGameObject(DropItemsParentName);
            // With no parent object the view spawns at the scene root; the prefab has to carry a
            // DropItemView component.
            var view = _poolWrapper.Spawn(DropItemPrefabName, position, parent != null ? parent.transform : null)
                .GetComponent<DropItemView>();

            var dropItem = new DropItem(itemType, value, _inventoryItemFactory);
            // SetPosition sends through the item's binder, so the item must be bound to its view
            // before it is placed.
            dropItem.Bind(view);
            dropItem.SetPosition(position);
            return dropItem;
        }
    }
}
