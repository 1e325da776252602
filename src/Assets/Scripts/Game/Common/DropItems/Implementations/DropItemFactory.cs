using Engine.LBV.Controllers;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Implementations;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.DropItems.Items.Views;
using GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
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

        public DropItemFactory(IPoolWrapper poolWrapper, IGameObjectParentStorage parentStorage, IWeaponDataProvider weaponDataProvider)
        {
            _poolWrapper = poolWrapper;
            _parentStorage = parentStorage;
            _weaponDataProvider = weaponDataProvider;
        }

        public IDropItem CreateDropStartItem()
        {
            var weaponData = _weaponDataProvider.GetWeaponData(_weaponDataProvider.GetRandomWeaponKey());
            var value = new InventoryItemData(weaponData.WeaponName, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1).Serialize();
            return CreateDropStartItem(Vector3.zero, value);
        }

        public IDropItem CreateDropStartItem(Vector3 position, string value)
        {
            return Create(EDropItemType.WeaponBackpackStart, position, value);
        }

        public IDropItem CreateDropCharacterItem(Vector3 position, string value)
        {
            return Create(EDropItemType.WeaponBackpackPlayer, position, value);
        }

        private IDropItem Create(EDropItemType itemType, Vector3 position, string value)
        {
            var parent = _parentStorage.GetGameObject(DropItemsParentName);
            var view = _poolWrapper.Spawn(DropItemPrefabName, position, parent != null ? parent.transform : null)
                .GetComponent<DropItemView>();

            var dropItem = new DropItem(itemType, value);
            dropItem.Bind(view);
            dropItem.SetPosition(position);
            return dropItem;
        }
    }
}
