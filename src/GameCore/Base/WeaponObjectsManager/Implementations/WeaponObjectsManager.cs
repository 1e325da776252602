/*
 * Owns the pickup weapon objects lying in the world. Initialize places a random weapon at each
 * spawn point, and SpawnObject takes instances from the pool under a shared parent and puts them
 * into a display state. DespawnObject restores the animated state before returning an object to
 * the pool. Only objects this manager spawned and still tracks can be despawned. Spawn points must
 * already be loaded when Initialize runs, because they are read only once, here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Views;
using GameCore.Base.SpawnPointsProviderWeaponObjects.Interfaces;
using GameCore.Base.WeaponObjectsManager.Interfaces;
using General.Pool.Interfaces;

using UnityEngine;

namespace GameCore.Base.WeaponObjectsManager.Implementations
{
    public class WeaponObjectsManager : IWeaponObjectsManager
    {
        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly ISpawnPointProviderWeaponObjects _spawnPointProviderWeaponObjects;
        private readonly IPoolWrapper _poolWrapper;

        private Transform _weaponParent;
        /// <summary>
        /// Holds the objects this manager currently has in the world; DespawnObject uses it to
        /// reject anything else.
        /// </summary>
        private readonly IList<GameObject> _spawnedObjects;

        private const string DefaultLayerName = "Default";
        private const string IgnoreRaycastLayerName = "Ignore Raycast";

        public WeaponObjectsManager(IWeaponDataProvider weaponDataProvider, 
            ISpawnPointProviderWeaponObjects spawnPointProviderWeaponObjects, IPoolWrapper poolWrapper)
        {
            _weaponDataProvider = weaponDataProvider;
            _spawnPointProviderWeaponObjects = spawnPointProviderWeaponObjects;
            _poolWrapper = poolWrapper;
            _spawnedObjects = new List<GameObject>();
        }

        public void Initialize(Transform weaponParent)
        {
            _weaponParent = weaponParent;

            List<WeaponData> weaponDatas =   _weaponDataProvider.GetAllWeaponDatas().ToList();
            List<SpawnPointInfo> spawnPointInfos =    _spawnPointProviderWeaponObjects.GetAllSpawnPoints().ToList();
            
            foreach (var spawnPointInfo in spawnPointInfos)
            {
                // A new random weapon key is requested for every spawn point.
                SpawnObject(_weaponDataProvider.GetRandomWeaponKey(), spawnPointInfo.Position, spawnPointInfo.Rotation);
            }
        }

        public void SpawnObject(string weaponName, Vector3 position, Quaternion rotation)
        {
            GameObject newWeaponInstance = _poolWrapper.Spawn(weaponName, position, rotation, _weaponParent);

            WeaponPoints weaponPoints = newWeaponInstance.GetComponent<WeaponPoints>();
            WeaponAnimatorView weaponAnimatorView = newWeaponInstance.GetComponent<WeaponAnimatorView>();

            // Pickups lie still: the animator is turned off, the hands model is hidden, and the
            // object goes on the Default layer, where raycasts can hit it.
            if (weaponAnimatorView != null)
            {
                weaponAnimatorView.WeaponAnimator.enabled = false;
            }
            
            weaponPoints?.GetHands().SetActive(false);
            newWeaponInstance.layer = LayerMask.NameToLayer(DefaultLayerName);

            _spawnedObjects.Add(newWeaponInstance);
        }

        public void DespawnObject(GameObject weaponObject)
        {
            if (_spawnedObjects.Contains(weaponObject))
            {
                WeaponAnimatorView weaponAnimatorView = weaponObject.GetComponent<WeaponAnimatorView>();

                if (weaponAnimatorView != null)
                {
                    weaponAnimatorView.WeaponAnimator.enabled = true;
                    weaponAnimatorView.WeaponAnimator.Rebind();
                }

                // Before the object returns to the pool, the animator is re-enabled and Rebind
                // resets it to its default pose. The object also moves to Unity's built-in Ignore
                // Raycast layer, which default raycasts skip.
                weaponObject.layer = LayerMask.NameToLayer(IgnoreRaycastLayerName);
                _spawnedObjects.Remove(weaponObject);
                _poolWrapper.Despawn(weaponObject);
            }
            else
            {
                // Despawning an object that is not tracked here, including one already despawned,
                // throws.
                throw new Exception("Error. There's no such weapon object in manager to despawn.");
            }
        }
    }
}
