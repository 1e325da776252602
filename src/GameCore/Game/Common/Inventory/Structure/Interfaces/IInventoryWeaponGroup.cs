/*
 * Declares the weapon group, which tracks an equipped subset of its weapons separately from the
 * full set. Free counts are split into overall, equipped, pistol and large. Availability can be
 * checked by weapon, by type and name, or by name for equipping. Weapons are pushed, removed,
 * equipped, looked up by index, name or type, and reordered with Transpose. Add, remove and
 * reorder raise events, but the group has no quantity event.
 */
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryWeaponGroup : IDisposable
    {
        event OnInvetoryItemDelegate<IWeapon> OnAddItem;
        event OnInvetoryItemDelegate<IWeapon> OnRemoveItem;
        event Action<int, int> OnChangeOrder;

        int ItemsCount { get; }

        int EquipItemsCount { get; }

        int FreeCount { get; }
        int FreeEquipedCount { get; }
        int FreePistolsCount { get; }
        int FreeLargeCount { get; }

        int MaxItemsCount { get; }

        int MaxEquipItemsCount { get; }

        bool CheckAvailablePush(IWeapon weapon);
        bool CheckAvailablePush(EWeaponType weaponType, string weaponName);
        bool CheckEquipAvailable(string weaponName);
        bool CheckAvailable(string weaponName);
        bool IsIndexEquip(int index);

        int Push(IWeapon weapon);

        int Remove(IWeapon weapon);
        void RemoveAll();

        IEnumerable<IWeapon> GetContainsItems();

        IEnumerable<IWeapon> GetEquipedItems();
        IEnumerable<IWeapon> GetNotEquipedItems();
        /// <summary>
        /// This overload returns the non-equipped weapons of the given type and also gives back an
        /// int array through indexes.
        /// </summary>
        IEnumerable<IWeapon> GetNotEquipedItems(EWeaponType weaponType, out int[] indexes);

        int Equip(IWeapon weapon);

        int GetIndexByItem(IWeapon weapon);

        IWeapon GetItem(int index);
        IWeapon GetEquipByIndex(int index);
        IWeapon GetWeaponByName(string name);
        IWeapon GetWeaponByType(EWeaponType weaponType);

        bool Transpose(IWeapon first, IWeapon second);

        bool Transpose(int firstIndex, int secondIndex);
    }
}
