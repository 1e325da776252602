/*
 * Declares a provider that loads weapon definitions from a JSON path and returns them by string
 * key, by int id, all together, or as a random key.
 */
using GameCore.Game.Common.Inventory.Weapons.Data;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeaponDataProvider
    {
        void LoadData(string weaponJsonPath);

        WeaponData GetWeaponData(string weaponKey);
        WeaponData GetWeaponDataById(int id);

        IEnumerable<WeaponData> GetAllWeaponDatas();

        string GetRandomWeaponKey();
    }
}
