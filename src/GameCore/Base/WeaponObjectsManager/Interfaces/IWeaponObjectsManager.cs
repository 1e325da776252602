/*
 * Declares a manager that is initialized with a parent transform. It spawns weapon objects by name
 * at a position and rotation and despawns given objects.
 */
using UnityEngine;

namespace GameCore.Base.WeaponObjectsManager.Interfaces
{
    public interface IWeaponObjectsManager
    {
        void Initialize(Transform weaponParent);
        void SpawnObject(string weaponName, Vector3 position, Quaternion rotation);
        void DespawnObject(GameObject weaponObject);
    }
}
