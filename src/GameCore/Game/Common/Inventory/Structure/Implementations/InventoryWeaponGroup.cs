/*
 * Keeps a fixed-size array of weapon slots split into three consecutive segments: equip slots
 * first, then large-weapon slots, then pistol slots. Push always tries a free equip slot first and
 * only then the segment that matches the weapon's type. Remove disposes a weapon and clears its
 * slot, and Transpose swaps or relocates weapons under the same per-segment type rules. Counts and
 * queries rescan the array on every call, so they always reflect the current slots. OnAddItem,
 * OnRemoveItem and OnChangeOrder report the slot indexes involved. Dispose drops the array, so
 * members that read it fail after that call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryWeaponGroup : IInventoryWeaponGroup
    {
        public event OnInvetoryItemDelegate<IWeapon> OnAddItem;
        public event OnInvetoryItemDelegate<IWeapon> OnRemoveItem;
        public event Action<int, int> OnChangeOrder;
        
        public int ItemsCount => CounterItems(0, _weaponContainer.Length);
        public int EquipItemsCount => CounterItems(_equipStart, _equipLength);

        public int FreeCount => MaxItemsCount - ItemsCount;
        /// <summary>
        /// Counts from 0 rather than _equipStart; the two are equal because the equip segment
        /// always starts at index 0.
        /// </summary>
        public int FreeEquipedCount => _equipLength - CounterItems(0, _equipLength);
        public int FreePistolsCount => _pistolLength - CounterItems(_pistolStart, _pistolLength);
        public int FreeLargeCount => _largeLength - CounterItems(_largeStart, _largeLength);

        public int MaxItemsCount { get; }
        public int MaxEquipItemsCount { get; }

        private readonly int _equipLength;
        private readonly int _largeLength;
        private readonly int _pistolLength;

        /// <summary>
        /// Segment layout example: a group built with (2, 3, 1) has equip slots 0–1, large slots
        /// 2–4 and a pistol slot 5, in an array of length 6.
        /// </summary>
        private readonly int _equipStart;
        private readonly int _largeStart;
        private readonly int _pistolStart;

        private IWeapon[] _weaponContainer;

        public InventoryWeaponGroup(int maxEquipCount, int maxLargeCount, int maxPistolCount)
        {
            MaxItemsCount = maxEquipCount + maxLargeCount + maxPistolCount;
            MaxEquipItemsCount = maxEquipCount;

            _equipLength = maxEquipCount;
            _largeLength = maxLargeCount;
            _pistolLength = maxPistolCount;
            
            _equipStart = 0;
            _largeStart = _equipLength;
            _pistolStart = _largeStart + _largeLength;

            _weaponContainer = new IWeapon[MaxItemsCount];
        }

        public bool CheckAvailablePush(IWeapon weapon)
        {
            return CheckAvailablePush(weapon.WeaponData.WeaponType, weapon.Name);
        }

        /// <summary>
        /// True only when the type still has a free slot (equip or its own segment) and no stored
        /// weapon already has this name, so names act as a uniqueness key.
        /// </summary>
        public bool CheckAvailablePush(EWeaponType weaponType, string weaponName)
        {
            return GetAvailableIndex(weaponType) > -1 && GetWeaponByName(weaponName) == null;
        }

        /// <summary>
        /// Only the equip segment is searched for space; the name must still be unused anywhere in
        /// the group.
        /// </summary>
        public bool CheckEquipAvailable(string weaponName)
        {
            return GetAvailableIndexSegment(_equipStart, _equipLength) > -1 && GetWeaponByName(weaponName) == null;
        }

        public bool CheckAvailable(string weaponName)
        {
            return GetAvailableIndexSegment(0, MaxItemsCount) > -1 && GetWeaponByName(weaponName) == null;
        }

        public bool IsIndexEquip(int index)
        {
            return IsIndexInRange(index, _equipStart, _equipLength);
        }

        private bool IsIndexInRange(int index, int start, int length)
        {
            return index >= start && index < start + length;
        }

        /// <summary>
        /// Returns the chosen slot, or -1 for a null weapon or when no slot fits. Duplicate names
        /// are not checked here, only by CheckAvailablePush.
        /// </summary>
        public int Push(IWeapon weapon)
        {
            if (weapon != null)
            {
                int availableIndex = GetAvailableIndex(weapon.WeaponData.WeaponType);
                if (availableIndex > -1)
                {
                    _weaponContainer[availableIndex] = weapon;
                    OnAddItem?.Invoke(weapon, availableIndex);

                    return availableIndex;
                }
            }

            return -1;
        }

        public int Remove(IWeapon weapon)
        {
            if (weapon != null)
            {
                int index = GetIndexByItem(weapon);
                if (index > -1)
                {
                    // The weapon is disposed before its slot is cleared and OnRemoveItem fires, so
                    // handlers receive an already disposed weapon together with its former index.
                    weapon.Dispose();
                    _weaponContainer[index] = null;
                    OnRemoveItem?.Invoke(weapon, index);

                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Empty slots pass null to Remove, which returns -1 with no effect. The array is then
        /// replaced with a fresh one of the same size.
        /// </summary>
        public void RemoveAll()
        {
            foreach (IWeapon weapon in _weaponContainer)
            {
                Remove(weapon);
            }

            _weaponContainer = new IWeapon[MaxItemsCount];
        }

        public IEnumerable<IWeapon> GetContainsItems()
        {
            return _weaponContainer.Where(x => x != null);
        }

        public IWeapon GetItem(int index)
        {
            return _weaponContainer[index];
        }

        public IEnumerable<IWeapon> GetEquipedItems()
        {
            return GetRangeWhere(_equipStart, _equipLength, x => x != null);
        }

        /// <summary>
        /// The index is relative to the equip segment. The result is null when that equip slot is
        /// empty.
        /// </summary>
        public IWeapon GetEquipByIndex(int index)
        {
            if (index >= _equipLength)
            {
                throw new IndexOutOfRangeException("The index exceeds the tolerance.");
            }

            return _weaponContainer[_equipStart + index];
        }

        public IEnumerable<IWeapon> GetNotEquipedItems()
        {
            List<IWeapon> result = new List<IWeapon>(_largeLength + _pistolLength);
            result.AddRange(GetRangeWhere(_largeStart, _largeLength, x => x != null));
            result.AddRange(GetRangeWhere(_pistolStart, _pistolLength, x => x != null));

            return result;
        }

        /// <summary>
        /// Keeps only non-equipped weapons of the given type. The list is materialized first, so
        /// each slot index is looked up once, and indexes[i] is the slot of the i-th returned
        /// weapon.
        /// </summary>
        public IEnumerable<IWeapon> GetNotEquipedItems(EWeaponType weaponType, out int[] indexes)
        {
            IEnumerable<IWeapon> result = GetNotEquipedItems().Where(x => x.WeaponData.WeaponType == weaponType).ToList();

            List<int> indexList = new List<int>();
            foreach (IWeapon weapon in result)
            {
                indexList.Add(GetIndexByItem(weapon));
            }

            indexes = indexList.ToArray();

            return result;
        }

        /// <summary>
        /// Precondition: the weapon must already be stored, because its old slot is found with
        /// GetIndexByItem and then cleared. No event is raised for this move. When the equip
        /// segment is full, nothing changes and -1 is returned.
        /// </summary>
        public int Equip(IWeapon weapon)
        {
            int availableEquipIndex = GetAvailableIndexSegment(_equipStart, _equipLength);
            if (availableEquipIndex > -1)
            {
                int weaponIndex = GetIndexByItem(weapon);
                _weaponContainer[weaponIndex] = null;
                _weaponContainer[availableEquipIndex] = weapon;
            }

            return availableEquipIndex;
        }

        public bool Transpose(IWeapon weaponFirst, IWeapon weaponSecond)
        {
            int indexFirst = GetIndexByItem(weaponFirst);
            int indexSecond = GetIndexByItem(weaponSecond);

            return Transpose(indexFirst, indexSecond);
        }

        /// <summary>
        /// Swaps two slots when each weapon fits the other's slot. Otherwise, if only the weapon at
        /// indexFirst fits indexSecond, the weapon at indexSecond is moved to any free slot for its
        /// type (equip first), and indexFirst is left empty. Example with layout (2, 3, 1): a rifle
        /// in slot 0 and a pistol in slot 5. Transpose(5, 0) moves the rifle to slot 1 (or a large
        /// slot if slot 1 is taken), moves the pistol to slot 0 and clears slot 5. Transpose(0, 5)
        /// returns false, because the rifle cannot occupy pistol slot 5.
        /// </summary>
        public bool Transpose(int indexFirst, int indexSecond)
        {
            if (indexFirst > -1 &&
                indexSecond > -1 &&
                indexFirst < MaxItemsCount &&
                indexSecond < MaxItemsCount)
            {
                // firstIsAvailableForIndex means the weapon now at indexSecond may sit at
                // indexFirst, and the reverse for the second flag.
                bool firstIsAvailableForIndex = CheckPlaceByTypeWeapon(indexFirst, _weaponContainer[indexSecond]);
                bool secondIsAvailableForIndex = CheckPlaceByTypeWeapon(indexSecond, _weaponContainer[indexFirst]);
                if (firstIsAvailableForIndex && secondIsAvailableForIndex)
                {
                    IWeapon temp = _weaponContainer[indexFirst];
                    _weaponContainer[indexFirst] = _weaponContainer[indexSecond];
                    _weaponContainer[indexSecond] = temp;

                    OnChangeOrder?.Invoke(indexFirst, indexSecond);

                    return true;
                }
                else if (secondIsAvailableForIndex)
                {
                    // This branch runs only when firstIsAvailableForIndex is false, and an empty
                    // slot always passes the check, so the weapon here is non-null.
                    IWeapon weaponTakenByIndex = _weaponContainer[indexSecond];
                    int availableIndex = GetAvailableIndex(weaponTakenByIndex.WeaponData.WeaponType);
                    if (availableIndex > -1)
                    {
                        _weaponContainer[availableIndex] = weaponTakenByIndex;
                        _weaponContainer[indexSecond] = _weaponContainer[indexFirst];
                        _weaponContainer[indexFirst] = null;
                        
                        // Two order changes are reported: first the swap of the two given slots,
                        // then the move of the displaced weapon into availableIndex.
                        OnChangeOrder?.Invoke(indexFirst, indexSecond);
                        OnChangeOrder?.Invoke(indexFirst, availableIndex);
                        
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// An empty slot fits anywhere, and equip slots accept any type. Otherwise pistols fit only
        /// the pistol segment, and every other type fits only the large segment.
        /// </summary>
        private bool CheckPlaceByTypeWeapon(int indexPlace, IWeapon weapon)
        {
            if (weapon == null)
            {
                return true;
            }

            if (IsIndexEquip(indexPlace))
            {
                return true;
            }

            if (weapon.WeaponData.WeaponType == EWeaponType.Pistol)
            {
                return IsIndexInRange(indexPlace, _pistolStart, _pistolLength);
            }

            return IsIndexInRange(indexPlace, _largeStart, _largeLength);
        }

        public int GetIndexByItem(IWeapon weapon)
        {
            if (weapon == null)
            {
                return -1;
            }

            // Returns -1 for null or for a weapon that is not stored.
            return Array.IndexOf(_weaponContainer, weapon);
        }

        public IWeapon GetWeaponByName(string name)
        {
            // Returns the first weapon with this exact name, or null.
            return Array.Find(_weaponContainer, item => item != null && item.Name == name);
        }

        public IWeapon GetWeaponByType(EWeaponType weaponType)
        {
            return Array.Find(_weaponContainer, item => item != null && item.WeaponData.WeaponType == weaponType);
        }

        /// <summary>
        /// Equip slots are always tried first, so new weapons are equipped while any equip slot is
        /// free. Example with layout (2, 3, 1) and slots 0–1 full: a pistol gets slot 5, and any
        /// other type gets the first free slot of 2–4.
        /// </summary>
        private int GetAvailableIndex(EWeaponType weaponType)
        {
            int availableIndex = GetAvailableIndexSegment(_equipStart, _equipLength);
            if (availableIndex > -1)
            {
                return availableIndex;
            }

            if (weaponType == EWeaponType.Pistol)
            {
                return GetAvailableIndexSegment(_pistolStart, _pistolLength);
            }

            return GetAvailableIndexSegment(_largeStart, _largeLength);
        }

        private int GetAvailableIndexSegment(int start, int length)
        {
            // Returns the first empty index in [start, start + length), or -1 when the segment is
            // full or has zero length.
            for (int i = start; i < start + length; i++)
            {
                if (_weaponContainer[i] == null)
                {
                    return i;
                }
            }

            return -1;
        }

        private IEnumerable<IWeapon> GetRangeWhere(int start, int length, Func<IWeapon, bool> predicate)
        {
            List<IWeapon> result = new List<IWeapon>(length);
            for (int i = start; i < start + length; i++)
            {
                if (predicate(_weaponContainer[i]))
                {
                    result.Add(_weaponContainer[i]);
                }
            }

            return result;
        }

        private int CounterItems(int start, int length)
        {
            int result = 0;
            for (int i = start; i < start + length; i++)
            {
                if (_weaponContainer[i] != null)
                {
                    result++;
                }
            }

            return result;
        }

        /// <summary>
        /// Clears the add and remove handlers and drops the array. Stored weapons are not disposed
        /// here, unlike in RemoveAll.
        /// </summary>
        public void Dispose()
        {
            OnAddItem = null;
            OnRemoveItem = null;
            _weaponContainer = null;
        }
    }
}
