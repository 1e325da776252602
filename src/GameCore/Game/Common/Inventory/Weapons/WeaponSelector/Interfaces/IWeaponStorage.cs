/*
 * Disposable store of IWeapon objects. It can be queried or selected by string key, selected by
 * index, counted and cleared with RemoveAll, and it raises events when a weapon is added or
 * changed.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponStorage :
        IDisposable
    {
        event Action OnWeaponAdded;
        event Action<string> OnWeaponChange;

        int WeaponCount { get; }

        void AddWeapon(IWeapon weapon);
        /// <summary>
        /// Lets callers test a key before GetWeapon or SelectWeapon(string); what those do with an
        /// unknown key is left to the implementation.
        /// </summary>
        bool WeaponsIsExist(string weaponKey);
        void SelectWeapon(string weaponKey);
        void SelectWeapon(int weaponIndex);

        IEnumerable<IWeapon> GetWeapons();
        IWeapon GetWeapon(string weaponKey);

        void RemoveAll();
    }
}
