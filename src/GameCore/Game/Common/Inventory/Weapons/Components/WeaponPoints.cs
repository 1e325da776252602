/*
 * Exposes two references set in the inspector: the transform bullets spawn from and the weapon's
 * hands object.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Components
{
    public class WeaponPoints : MonoBehaviour
    {
        [SerializeField] private Transform _spawnBulletParent;
        [SerializeField] private GameObject _handsGameObject;

        public Transform GetSpawnBulletTransform()
        {
            return _spawnBulletParent;
        }

        public GameObject GetHands()
        {
            return _handsGameObject;
        }
    }
}
