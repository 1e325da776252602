/*
 * Drives a pooled weapon's visuals in response to binder messages, handling network shots in place
 * of impact effects. Awake caches the bullet spawn point, the hands object and an optional
 * ShotFlashHolder from components on the same object. BinderInitialize subscribes handlers for
 * shots, visibility, hands, reparenting and disposal. SetDependeces must supply the pool wrapper
 * before a Dispose message arrives.
 */
using Engine.LBV.Interfaces;
using General.Pool.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Views
{
    public class RemoteWeaponView : MonoBehaviour, IView<EWeaponLogicUnit>
    {
        private IBinder<EWeaponLogicUnit> _binder;
        public Transform SpawnBulletPoint;

        private IPoolWrapper _poolWrapper;

        private ShotFlashHolder _shotFlashHolder;

        private GameObject _hands;

        private void Awake()
        {
            var weaponPoints = GetComponent<WeaponPoints>();
            SpawnBulletPoint = weaponPoints.GetSpawnBulletTransform();
            _hands = weaponPoints.GetHands();
            _shotFlashHolder = GetComponent<ShotFlashHolder>();
        }

        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponLogicUnit.NetworkShot, NetworkShot);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, SetVisibleHands);
            _binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
            _binder.AddListenerObject(EWeaponLogicUnit.Dispose, Dispose);
        }

        public void SetDependeces(IPoolWrapper poolWrapper)
        {
            _poolWrapper = poolWrapper;
        }

        private void SetVisible(object someObject)
        {
            gameObject.SetActive((bool) someObject);
        }

        private void SetVisibleHands(object someObject)
        {
            var value = (bool) someObject;
            _hands.SetActive(value);
        }

        private void SetParent(object someObject)
        {
            // The cast requires a Transform payload, and the weapon is moved onto the parent's
            // position with a zeroed local rotation.
            var newParent = (Transform) someObject;
            this.transform.SetParent(newParent);
            this.transform.position = newParent.position;
            this.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        private void NetworkShot(object someObject)
        {
            // The payload must be NetworkShotData; its bullet builds its own view from the shot's
            // position, direction and time.
            var data = (NetworkShotData) someObject;
            data.Bullet.InitializationView(data.Position, data.Direction, data.ShotTime);
            // The null-conditional skips the muzzle flash when Awake found no ShotFlashHolder.
            _shotFlashHolder?.ShotFlashStart();
        }

        private void Dispose(object someObject)
        {
            // The binder is disposed first so no further messages reach this view once it is back
            // in the pool.
            _binder?.Dispose();
            _poolWrapper.Despawn(gameObject);
        }

        public void OnDestroy()
        {
            // Dispose on the binder can also run here after a Dispose message has already released
            // it.
            _binder?.Dispose();
        }

        private void OnApplicationQuit()
        {
            _binder?.Dispose();
        }
    }
}
