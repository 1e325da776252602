/*
 * Drives a pooled weapon's visuals in response to messages sent through a binder keyed by
 * EWeaponLogicUnit. Awake caches the bullet spawn point and the hands object from the WeaponPoints
 * component on the same GameObject. BinderInitialize then subscribes handlers for visibility,
 * hands, reparenting, blood and ground impact effects, and disposal. SetDependeces must supply the
 * pool wrapper before any effect or Dispose message arrives, because those handlers use it without
 * a null check.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using General.Pool.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Views
{
    public class RemoteWeaponDefaultView : MonoBehaviour, IView<EWeaponLogicUnit>
    {
        private IBinder<EWeaponLogicUnit> _binder;
        public Transform SpawnBulletPoint;

        private IPoolWrapper _poolWrapper;
        private const string BloodFxName = "BloodFX";
        private const string GroundFxName = "GroundFX";

        private GameObject _hands;

        private void Awake()
        {
            var weaponPoints = GetComponent<Components.WeaponPoints>();
            SpawnBulletPoint = weaponPoints.GetSpawnBulletTransform();
            _hands = weaponPoints.GetHands();
        }

        /// <summary>
        /// Object payloads are cast directly, to bool for the two visibility messages and to
        /// Transform for SetParent, so a sender passing any other type gets an
        /// InvalidCastException.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, SetVisibleHands);
            _binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
            _binder.AddListenerVector3(EWeaponLogicUnit.ShowBloodFx, ShowBloodFx);
            _binder.AddListenerVector3(EWeaponLogicUnit.ShowGroundFx, ShowGroundFx);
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
            var newParent = (Transform) someObject;
            this.transform.SetParent(newParent);
            // Snaps the weapon onto the new parent's world position and zeroes its local rotation,
            // so it sits exactly at the pivot wherever it was before.
            this.transform.position = newParent.position;
            this.transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        private void ShowBloodFx(Vector3 position)
        {
            // The effect spawns at the hit point, faces along the bullet point's right axis and
            // has no parent.
            _poolWrapper.Spawn(BloodFxName, position, Quaternion.LookRotation(SpawnBulletPoint.right), null);
        }

        private void ShowGroundFx(Vector3 position)
        {
            _poolWrapper.Spawn(GroundFxName, position, Quaternion.LookRotation(SpawnBulletPoint.right), null);
        }

        private void Dispose(object someObject)
        {
            // The binder is released before the object goes back to the pool, so later messages
            // for this logic unit no longer reach this view.
            _binder?.Dispose();
            _poolWrapper.Despawn(gameObject);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }

        private void OnApplicationQuit()
        {
            _binder?.Dispose();
        }
    }
}
