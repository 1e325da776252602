/*
 * Local view for Default-type weapons. It runs commands that the weapon logic sends through the
 * binder, keyed by EWeaponLogicUnit. It shows or hides the weapon and hands, swaps the hands
 * material and reparents the weapon. It reports the bullet spawn point, tells other clients about
 * shots, and spawns blood or ground effects from the pool. The factory supplies the pool and
 * rotate transform right after adding the component, and the RPC controller arrives later through
 * the binder.
 */
using System.Collections.Generic;
using General.Pool.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using Unity.Components;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Views {
    public class LocalWeaponDefaultView : MonoBehaviour, IView<EWeaponLogicUnit> {

        /// <summary>
        /// Pitch clamp in degrees for the rotate transform, from -30 up to 15.
        /// </summary>
        private const float MinYAngle = -30;
        private const float MaxYAngle = 15;
        private const string RpcOnWeaponShotName = "OnWeaponShot";
        
        private const string BloodFxName = "BloodFX";
        private const string GroundFxName = "GroundFX";
        
        public Transform SpawnBulletPoint;
        private GameObject _hands;

        private TransformRotator _transformRotator;

        private IPoolWrapper _poolWrapper;

        private INetworkRPCController _rpcController;


        private SkinnedMeshRenderer _handsMeshRenderer;

        private IBinder<EWeaponLogicUnit> _binder;
        
        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder) {
            _binder = binder;

            // GetSpawnBulletPointFromView is both the request key and the reply key;
            // GetSpawnBulletPoint answers by raising the same event.
            _binder.AddListenerObject(EWeaponLogicUnit.GetSpawnBulletPointFromView, GetSpawnBulletPoint);
            _binder.AddListenerObject(EWeaponLogicUnit.SetHandsMaterial, SetHandsMaterial);
            _binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
            _binder.AddListenerObject(EWeaponLogicUnit.SetRpcController, SetNetworkRPCController);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, SetVisibleHands);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToCameraDirection, ShotToCameraDirection);
            _binder.AddListenerObject(EWeaponLogicUnit.Dispose, Dispose);
            _binder.AddListenerVector3(EWeaponLogicUnit.ShowBloodFx, ShowBloodFx);
            _binder.AddListenerVector3(EWeaponLogicUnit.ShowGroundFx, ShowGroundFx);
        }

        /// <summary>
        /// Requires a WeaponPoints component on this object and a SkinnedMeshRenderer on the hands
        /// object it returns.
        /// </summary>
        private void Awake() {
            var weaponPoints = GetComponent<WeaponPoints>();
            SpawnBulletPoint = weaponPoints.GetSpawnBulletTransform();
            _hands = weaponPoints.GetHands();
            _handsMeshRenderer = _hands.GetComponent<SkinnedMeshRenderer>();
        }

        private void SetVisibleHands(object someObject) {
            var isVisible = (bool) someObject;
            _hands.SetActive(isVisible);
        }

        private void SetHandsMaterial(object someObject) {
            // The 'as' cast turns any non-Material argument into a null material.
            var material = someObject as Material;
            _handsMeshRenderer.material = material;
        }

        public void SetDependeces(IPoolWrapper poolWrapper) {
            _poolWrapper = poolWrapper;
        }

        private void SetNetworkRPCController(object someObject) {
            _rpcController = (INetworkRPCController)someObject;
        }

        private void SetVisible(object someObject) {
            gameObject.SetActive((bool)someObject);
        }
        
        public void SetRotateObject(Transform rotateTransform) {
            // The rotator turns the given transform about -Vector3.right and is limited to the
            // MinYAngle to MaxYAngle range.
            _transformRotator = new TransformRotator(rotateTransform, -Vector3.right, true);
            _transformRotator.SetClamp(MinYAngle, MaxYAngle);
        }
        
        private void SetParent(object someObject) {
            var newParent = (Transform)someObject;
            transform.SetParent(newParent);
            // Copies the parent's world position and zeroes local rotation, so the weapon faces
            // along the parent's forward.
            transform.position = newParent.position;
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        
        private void ShotToCameraDirection(object someObject) {
            // The factory sets the controller only for non-bot players, so other owners return
            // here unless a controller is sent later.
            if (_rpcController == null) {
                return;
            }
            // Sends muzzle position, muzzle forward and network time to the other clients only; no
            // local bullet is created in this view.
            _rpcController.RPC(RpcOnWeaponShotName, ERPCTargets.Others, SpawnBulletPoint.position, 
                SpawnBulletPoint.forward, PhotonNetwork.time); 
        }
        
        /// <summary>
        /// Replies with a pair of muzzle position (key) and forward direction (value).
        /// </summary>
        private void GetSpawnBulletPoint(object someObject) {
            var bulletVectors =
                new KeyValuePair<Vector3, Vector3>(SpawnBulletPoint.position, SpawnBulletPoint.forward);
            _binder.InvokeEvent(EWeaponLogicUnit.GetSpawnBulletPointFromView, bulletVectors);
        }

        private void ShowBloodFx(Vector3 position) {
            // The effect faces back along the muzzle direction, towards the shooter.
            _poolWrapper.Spawn(BloodFxName, position, Quaternion.LookRotation(-SpawnBulletPoint.forward), null);
        }
        
        private void ShowGroundFx(Vector3 position) {
            _poolWrapper.Spawn(GroundFxName, position, Quaternion.LookRotation(-SpawnBulletPoint.forward), null);
        }

        /// <summary>
        /// The binder is disposed before the object goes back to the pool, so a reused object does
        /// not keep these listeners.
        /// </summary>
        private void Dispose(object someObject = null) {
            _binder?.Dispose();
            _poolWrapper.Despawn(gameObject);
        }
        
        /// <summary>
        /// Null-conditional because the object may be destroyed before BinderInitialize has run.
        /// </summary>
        public void OnDestroy() {
            _binder?.Dispose();
        }
    }
}
