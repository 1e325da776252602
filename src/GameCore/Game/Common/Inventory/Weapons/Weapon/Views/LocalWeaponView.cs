/*
 * Local view for every non-default weapon. It runs binder commands keyed by EWeaponLogicUnit. It
 * aims the muzzle and the avatar's rotate transform at a look-at point. It fires bullets either
 * straight along the muzzle or towards what the camera sees at a stored viewport point. It sends
 * shot and reload RPCs to other clients and plays a muzzle flash. SetViewportValues must be called
 * before ShotToCameraDirection for that viewport point to be used; until then the point stays at
 * (0,0).
 */
using General.Pool.Interfaces;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using Unity.Components;
using Engine.LBV.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Views {
    public class LocalWeaponView : MonoBehaviour, IView<EWeaponLogicUnit> {

        private const string RpcOnPlayerReloadName = "OnPlayerReload";
        private const string RpcOnWeaponShotName = "OnWeaponShot";
        private const string LayerToIgnoreName = "Invisible Obstacle";
        
        /// <summary>
        /// Pitch clamp in degrees for the rotate transform.
        /// </summary>
        public const float MinYAngle = -30;
        public const float MaxYAngle = 15;

        /// <summary>
        /// Degrees. If the camera-derived direction is farther than this from the muzzle forward,
        /// the shot falls back to the muzzle forward.
        /// </summary>
        private const float MaxAngleBetweenWeaponAndCamera = 35;

        public Transform SpawnBulletPoint;
        
        /// <summary>
        /// How far along the camera ray the aim point lies when the raycast hits nothing.
        /// </summary>
        [SerializeField]
        public float MaxDistanceToTarget = 10000f;

        /// <summary>
        /// Viewport coordinates for the camera ray; x and y run from 0 to 1 across the screen in
        /// Unity viewport space.
        /// </summary>
        private Vector2 _viewportToShot;

        private GameObject _hands;
        
        private Transform _rotateTransform;
        
        private TransformRotator _transformRotator;

        private INetworkRPCController _rpcController;

        private IPoolWrapper _poolWrapper;
        
        private ShotFlashHolder _shotFlashHolder;
        
        private SkinnedMeshRenderer _handsMeshRenderer;

        private IBinder<EWeaponLogicUnit> _binder;
        private void Awake() {
            var weaponPoints = GetComponent<WeaponPoints>();
            SpawnBulletPoint = weaponPoints.GetSpawnBulletTransform();
            _hands = weaponPoints.GetHands();
            // The flash holder is optional; both shot paths use ?. when calling it.
            _shotFlashHolder = GetComponent<ShotFlashHolder>();
            _handsMeshRenderer = _hands.GetComponent<SkinnedMeshRenderer>();
        }

        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder) {
            _binder = binder;
            _binder.AddListenerObject(EWeaponLogicUnit.Reload, Reload);
            _binder.AddListenerObject(EWeaponLogicUnit.SetHandsMaterial, SetHandsMaterial);
            _binder.AddListenerObject(EWeaponLogicUnit.SetParent, SetParent);
            _binder.AddListenerObject(EWeaponLogicUnit.SetRpcController, SetNetworkRPCController);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EWeaponLogicUnit.SetVisibleHands, SetVisibleHands);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToCameraDirection, ShotToCameraDirection);
            _binder.AddListenerObject(EWeaponLogicUnit.ShotToWeaponDirection, ShotToWeaponDirection);
            _binder.AddListenerObject(EWeaponLogicUnit.Dispose, Dispose);
            _binder.AddListenerVector2(EWeaponLogicUnit.SetViewportShotValues, SetViewportValues);
            _binder.AddListenerVector3(EWeaponLogicUnit.SetLookAtPosition, SetLookAtPosition);
        }

        private void Reload(object someObject) {
            // Without an RPC controller the reload is not announced to other clients.
            if (_rpcController == null) {                
                return;
            }
            _rpcController.RPC(RpcOnPlayerReloadName, ERPCTargets.Others); 
        }

        private void SetVisibleHands(object someObject) {
            var isVisible = (bool) someObject;
            _hands.SetActive(isVisible);
        }
        
        private void SetHandsMaterial(object someObject) {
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
        
        /// <summary>
        /// SetRotateObject must have run first, since this uses both the rotate transform and the
        /// rotator it creates.
        /// </summary>
        private void SetLookAtPosition(Vector3 position) {
            SpawnBulletPoint.LookAt(position);
            _rotateTransform.LookAt(position);
            _transformRotator.UpdateAngles();
        }

        private void LerpLookAt(Transform targetTransform, Vector3 position, float speed) {
            var targetDirection = position - targetTransform.position;
            var lookAtRotation = Quaternion.LookRotation(targetTransform.forward, targetDirection);
            targetTransform.rotation = Quaternion.Lerp(targetTransform.rotation, lookAtRotation, Time.deltaTime * speed);
        }
        
        public void SetRotateObject(Transform rotateTransform) {
            _rotateTransform = rotateTransform;
            _transformRotator = new TransformRotator(rotateTransform, -Vector3.right, true);
            _transformRotator.SetClamp(MinYAngle, MaxYAngle);
        }

        private void SetParent(object someObject) {
            var newParent = (Transform)someObject;
            transform.SetParent(newParent);
            transform.position = newParent.position;
            transform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        private void SetViewportValues(Vector2 values) {
            _viewportToShot = values;
        }
        
        /// <summary>
        /// Uses the muzzle forward plus the bullet's dispersion, without raycasting and without
        /// sending an RPC. For example, a forward of (0,0,1) and a dispersion of (0.02,0,0) give
        /// (0.02,0,1).
        /// </summary>
        private void ShotToWeaponDirection(object someObject) {
            var bullet = (IBullet) someObject;
            var fireToDirection = SpawnBulletPoint.forward + bullet.Dispersion; 
            bullet.InitializationView(SpawnBulletPoint.position, fireToDirection, PhotonNetwork.time);
            _shotFlashHolder?.ShotFlashStart();
        }
        
        private void ShotToCameraDirection(object someObject) {
            // Viewport z of 0 places the ray start on the camera's near plane.
            var ray = Camera.main.ViewportPointToRay( new Vector3(_viewportToShot.x, _viewportToShot.y, 0));
            // The ray origin is then moved to one unit in front of the camera's position.
            ray.origin = Camera.main.transform.position + Camera.main.transform.forward;
            // Mask of every layer except the named one, so the ray passes through that layer.
            var layer = ~(1 << LayerMask.NameToLayer(LayerToIgnoreName));
            Vector3 fireToDirection;
            if (Physics.Raycast(ray,out var hitInfo, Mathf.Infinity, layer)) {
                fireToDirection = (hitInfo.point - SpawnBulletPoint.position).normalized;
                // For example, a hit point 40 degrees off the muzzle forward exceeds 35, so the
                // shot goes straight along the muzzle instead.
                if (Vector3.Angle(SpawnBulletPoint.forward, fireToDirection) > MaxAngleBetweenWeaponAndCamera) {
                    fireToDirection = SpawnBulletPoint.forward;
                }
            } else {
                 // On a miss the target is MaxDistanceToTarget units along the camera ray,
                 // measured from the moved origin.
                 fireToDirection = (ray.GetPoint(MaxDistanceToTarget) - SpawnBulletPoint.position).normalized;
            }
            var bullet = (IBullet) someObject;
            // Dispersion is added after the angle check, so the fallback direction also gets
            // spread.
            fireToDirection += bullet.Dispersion;
            // Other clients receive the same position, direction and network time that initialise
            // the local bullet below.
            _rpcController?.RPC(RpcOnWeaponShotName, ERPCTargets.Others, SpawnBulletPoint.position, 
                fireToDirection, PhotonNetwork.time);
            _shotFlashHolder?.ShotFlashStart();
            bullet.InitializationView(SpawnBulletPoint.position, fireToDirection, PhotonNetwork.time);
        }
        
        /// <summary>
        /// Binder listeners are removed before the object returns to the pool.
        /// </summary>
        private void Dispose(object someObject = null) {
            _binder?.Dispose();
            _poolWrapper.Despawn(gameObject);
        }
        
        public void OnDestroy() {
            _binder?.Dispose();
        }

        /// <summary>
        /// The binder is disposed on quit as well as on destroy.
        /// </summary>
        private void OnApplicationQuit() {
            _binder?.Dispose();
        }
    }
}
