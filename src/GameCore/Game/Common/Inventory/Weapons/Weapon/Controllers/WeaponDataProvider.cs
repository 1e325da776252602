/*
 * Loads weapon definitions from a JSON text asset into a dictionary of WeaponData keyed by the
 * JSON's top-level property names. It then serves lookups by key or by numeric Id, lists the
 * enabled entries, and picks a random weapon. LoadData must run first, because the key, Id and
 * list getters throw a plain Exception until the dictionary is set, and each later LoadData call
 * replaces the whole set.
 */
namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Data;
    using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
    using GameCore.Game.Common.Inventory.Weapons.Enums;
    using Interfaces;
    using LitJson;
    using UnityEngine;

    public class WeaponDataProvider : IWeaponDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<string, WeaponData> _weaponDatas;

        public WeaponDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string weaponJsonPath)
        {
            var weaponFile = _resourceProvider.LoadAsset<TextAsset>(weaponJsonPath);

            if (weaponFile == null)
            {
                throw new Exception($"Error. Json: {weaponJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(weaponFile.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            // LitJson turns each top-level JSON property into one entry, so the property name
            // becomes the key that GetWeaponData expects.
            _weaponDatas = JsonMapper.ToObject<Dictionary<string, WeaponData>>(weaponFile.text);
        }

        public WeaponData GetWeaponData(string weaponKey)
        {
            if (_weaponDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            if (!_weaponDatas.ContainsKey(weaponKey))
            {
                throw new Exception($"Error. Not found data for weaponKey: {weaponKey}");
            }

            return _weaponDatas[weaponKey];
        }

        public WeaponData GetWeaponDataById(int id)
        {
            if (_weaponDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // This is a linear scan; if several entries share an Id, the first one in dictionary
            // enumeration order wins.
            var weaponData = _weaponDatas.Values.FirstOrDefault(w => w.Id == id);
            if (weaponData == null)
            {
                throw new Exception($"Error. Not found data for weapon id: {id}");
            }

            return weaponData;
        }

        public IEnumerable<WeaponData> GetAllWeaponDatas()
        {
            if (_weaponDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // The filter runs lazily, so disabled entries are skipped when the caller enumerates,
            // not at this call.
            return _weaponDatas.Values.Where(w => w.Enable);
        }

        public string GetRandomWeaponKey()
        {
            // Ordering by a fresh random value per entry shuffles the set; the first enabled,
            // non-Default entry is taken, and the method returns its WeaponName field rather than
            // its dictionary key.
            var randomWeapon = _weaponDatas.OrderBy(w => UnityEngine.Random.value)
                .FirstOrDefault(w => w.Value.Enable && w.Value.WeaponType != EWeaponType.Default);

            return randomWeapon.Value.WeaponName;
        }
    }
}
