/*
 * Handles picking up the weapon the seeker currently points at. The world object is matched by its
 * GameObject name against the known weapon data. Any weapon already carried is dropped back into
 * the world at the pickup's pose, and all weapons and ammo are cleared. The picked object is then
 * despawned and replaced by a new inventory weapon with its ammo. Initialize must supply the
 * player and cache the weapon data before TryToCollectWeapon runs.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Base.WeaponCollectorBase.Interfaces;
using GameCore.Base.WeaponObjectsManager.Interfaces;
using GameCore.Base.WeaponSeeker.Interfaces;
using UnityEngine;

namespace GameCore.Base.WeaponCollectorBase.Implementations
{
    public class WeaponCollectorBase : IWeaponCollectorBase
    {
        private readonly IAmmoFactory _ammoFactory;
        private readonly IWeaponFactory _weaponFactory;
        private readonly IWeaponSeeker _weaponSeeker;
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IWeaponObjectsManager _weaponObjectsManager;

        private IPlayer _localPlayer;
        private IEnumerable<WeaponData> _weaponInfos;

        public WeaponCollectorBase(IWeaponSeeker weaponSeeker, IWeaponFactory weaponFactory,
            IWeaponDataProvider weaponDataProvider, IAmmoFactory ammoFactory, IWeaponObjectsManager weaponObjectsManager)
        {
            _weaponSeeker = weaponSeeker;
            _weaponFactory = weaponFactory;
            _weaponDataProvider = weaponDataProvider;
            _ammoFactory = ammoFactory;
            _weaponObjectsManager = weaponObjectsManager;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            _weaponInfos = _weaponDataProvider.GetAllWeaponDatas();
        }

        public void TryToCollectWeapon()
        {
            GameObject weaponObject = _weaponSeeker.CurrentWeaponObject;

            if (weaponObject == null)
            {
                return;
            }

            // Name and pose are read before anything is despawned, because the dropped weapon is
            // spawned at this same position and rotation.
            string weaponName = weaponObject.name;
            Vector3 weaponPosition = weaponObject.transform.position;
            Quaternion weaponRotation = weaponObject.transform.rotation;

            if (!string.IsNullOrEmpty(weaponName) && ThereIsASuchWeaponData(weaponName))
            {
                // Dropping happens first, so the inventory is empty when the new weapon and ammo
                // are pushed, and the player ends up carrying only the picked weapon.
                if (_localPlayer.Inventory.Weapons.ItemsCount != 0)
                {
                    ThrowAwayWeaponsAndAmmo(weaponPosition, weaponRotation);
                }

                TakeWeaponAndAmmo(weaponObject, weaponName);
            }
        }

        private bool ThereIsASuchWeaponData(string weaponName)
        {
            return _weaponInfos.Any(d => d.WeaponName == weaponName);
        }

        private void ThrowAwayWeaponsAndAmmo(Vector3 position, Quaternion rotation)
        {
            // Only the first carried weapon is respawned as a world object. This runs only when
            // the item count is non-zero, so FirstOrDefault has an item here.
            string weaponName = _localPlayer.Inventory.Weapons.GetContainsItems().FirstOrDefault().Name;

            _weaponObjectsManager.SpawnObject(weaponName, position, rotation);

            _localPlayer.Inventory.Weapons.RemoveAll();
            _localPlayer.Inventory.Ammos.RemoveAll();
        }

        private void TakeWeaponAndAmmo(GameObject weaponObject, string weaponName)
        {
            _weaponObjectsManager.DespawnObject(weaponObject);

            IWeapon weapon = _weaponFactory.CreateWeapon(weaponName, _localPlayer);
            IAmmo ammo = _ammoFactory.CreateAmmo(weapon.WeaponData.BulletName);
            // The ammo quantity is changed by 999999 minus its current value; for example, a
            // created stack of 30 gets a change of 999969.
            ammo.Data.ChangeQuantity(999999 - ammo.Data.Quantity);

            _localPlayer.Inventory.Weapons.Push(weapon);
            _localPlayer.Inventory.Ammos.Push(ammo);
        }
    }
}
