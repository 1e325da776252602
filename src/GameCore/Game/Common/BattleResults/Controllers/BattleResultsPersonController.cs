/*
 * Builds a frozen copy of the local player for the battle results screen. Show runs its work only
 * once, guarded by _isShow. It disconnects from Photon, switches to offline mode, builds a local
 * player from the shared skin and nickname, mounts the last weapon the player held, and moves the
 * main camera to a random spawn point. A binder links it to the view: the Show event passes the
 * player GameObject to the view so it can be placed, the Close event lets the view destroy it, and
 * the view's button sends back ShotButtonPress. BinderInitialize must run before Show or Close,
 * because both raise events on the binder.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.BattleResults.Enums;
using GameCore.Game.Common.BattleResults.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Shared;
using UnityEngine;

namespace GameCore.Game.Common.BattleResults.Controllers
{
    public class BattleResultsPersonController : IBattleResultsPerson
    {
        /// <summary>
        /// Weapon name used until a weapon change is reported. ShotButtonPress compares against it
        /// to choose the avatar's fist animation over a weapon animator.
        /// </summary>
        private const string DefaultWeaponName = "Fistattack";
        private const string ShotAnimationName = "Fire";
        /// <summary>
        /// SetLayerChildren puts the weapon's renderers on this layer, so a camera that renders the
        /// layer can draw them.
        /// </summary>
        private const string LayerNameForCamera = "Player";

        private readonly IPlayerViewsFactory _playerViewsFactory;
        private readonly IPlayerBuilder _playerBuilder;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly SharedData _sharedData;
        private readonly ISpawnPointProviderWalkingCamera _pointWalkingProvider;

        /// <summary>
        /// Written by the OnChangeCurrentWeapon handler from Initialize. CreateWeapon reads it as
        /// both the factory name and the pool key, and ShotButtonPress reads it too.
        /// </summary>
        private string _currentWeaponName = DefaultWeaponName;
        /// <summary>
        /// Set after the first Show completes and not cleared by Close, so every later Show call
        /// does nothing.
        /// </summary>
        private bool _isShow;

        private IPlayer _player;

        /// <summary>
        /// Taken from the spawned weapon's children in CreateWeapon and may be null, which is why
        /// ShotButtonPress uses null-conditional calls.
        /// </summary>
        private Animator _currentWeaponAnimator;
        private ShotFlashHolder _currentWeaponShotFlashHolder;

        private IBinder<EBattleResultsPersonLogicUnit> _binder;

        public BattleResultsPersonController(IPlayerViewsFactory playerViewsFactory, SharedData sharedData,
                                             IPlayerBuilder playerBuilder, IInventoryItemFactory inventoryItemFactory,
                                             ISpawnPointProviderWalkingCamera providerWalkingCamera)
        {
            _playerViewsFactory = playerViewsFactory;
            _sharedData = sharedData;
            _playerBuilder = playerBuilder;
            _inventoryItemFactory = inventoryItemFactory;
            _pointWalkingProvider = providerWalkingCamera;
        }

        public void BinderInitialize(IBinder<EBattleResultsPersonLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EBattleResultsPersonLogicUnit.ShotButtonPress, ShotButtonPress);
        }

        public void Initialize(IPlayer player)
        {
            // Tracks the latest weapon name, so the results screen spawns the weapon held last.
            // Without a change event the name stays the fist default.
            player.WeaponsContainer.OnChangeCurrentWeapon += weapon => { _currentWeaponName = weapon; };
        }

        public void Show()
        {
            if (_isShow == false)
            {
                // Offline mode lets the player below be built and animated without a room
                // connection.
                PhotonNetwork.Disconnect();
                PhotonNetwork.offlineMode = true;

                CreatePlayer();
                CreateWeapon();

                SetCameraToWalkingPoint();

                _isShow = true;
            }
        }

        public void Close()
        {
            _player?.Dispose();
            _player = null;

            // The view handles this event by destroying the player GameObject and disabling its
            // camera.
            _binder.InvokeEvent(EBattleResultsPersonLogicUnit.Close, null);
        }

        private void CreatePlayer()
        {
            GameObject playerView = _playerViewsFactory.CreateLocalViewGameObject(_sharedData.SkinName);
            _player = _playerBuilder.BuildLocalPlayer(_sharedData.PlayerNickname, playerView);

            // With gravity off and the local avatar controller disabled, the display avatar stays
            // where the view puts it.
            playerView.GetComponent<Rigidbody>().useGravity = false;
            playerView.GetComponent<AvatarControllerLocalView>().enabled = false;

            // The view moves the GameObject to its anchor here, so the position read below is the
            // anchor position, provided the binder calls the view before returning.
            _binder.InvokeEvent(EBattleResultsPersonLogicUnit.Show, playerView);

            // Aim point 100 units straight ahead. For example, facing +Z from (0,0,0) gives
            // (0,0,100), so the model looks forward.
            var targetPoint = playerView.transform.position + playerView.transform.forward * 100f;
            _player.Model.SetPosition(playerView.transform.position, true);
            _player.Model.SetHp(100);
            _player.Model.SetLookPoint(targetPoint);
        }

        private void CreateWeapon()
        {
            // The logical weapon comes from the factory and the visible model comes from the pool,
            // both keyed by the same name.
            var weapon = _inventoryItemFactory.CreateWeapon(_player, _currentWeaponName);

            var weaponObject = QuickPool.PoolsManager.Spawn(_currentWeaponName, Vector3.zero, Quaternion.identity);

            // Parenting to the third-person pivot with zero local offset and rotation seats the
            // model where that pivot sits on the avatar.
            var weaponPivot = _player.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString());
            weaponObject.transform.SetParent(weaponPivot);
            weaponObject.transform.localPosition = Vector3.zero;
            weaponObject.transform.localEulerAngles = Vector3.zero;

            var weaponPoints = weaponObject.GetComponent<WeaponPoints>();
            weaponPoints.GetHands().SetActive(false);

            _currentWeaponAnimator = weaponObject.GetComponentInChildren<Animator>();
            _currentWeaponShotFlashHolder = weaponObject.GetComponentInChildren<ShotFlashHolder>();

            // The weapon goes into the inventory first and only then is the animation controller
            // told of the change.
            _player.Inventory.Weapons.Push(weapon);
            _player.AvatarAnimationController.OnWeaponChange();

            SetLayerChildren(weaponObject);
        }

        /// <summary>
        /// Only skinned mesh renderers that are active are collected, because the default lookup
        /// skips inactive objects. Sprite renderers include inactive ones through the true
        /// argument.
        /// </summary>
        private static void SetLayerChildren(GameObject weaponObject)
        {
            var cameraLayer = LayerMask.NameToLayer(LayerNameForCamera);

            var children = weaponObject.GetComponentsInChildren<SkinnedMeshRenderer>();

            foreach (var child in children)
            {
                child.gameObject.layer = cameraLayer;
            }

            var childrenSpriteRenderers = weaponObject.GetComponentsInChildren<SpriteRenderer>(true);

            foreach (var child in childrenSpriteRenderers)
            {
                child.gameObject.layer = cameraLayer;
            }
        }

        /// <summary>
        /// With the fist default, the avatar animation plays. Otherwise the weapon animator plays
        /// the "Fire" state and the muzzle flash starts, and either step is skipped if its
        /// component is missing.
        /// </summary>
        private void ShotButtonPress(object someObject)
        {
            if (_currentWeaponName == DefaultWeaponName)
            {
                _player.AvatarAnimationController.PlayAnimation(EAnimationType.FistAttack);
            }
            else
            {
                _currentWeaponAnimator?.Play(ShotAnimationName);
                _currentWeaponShotFlashHolder?.ShotFlashStart();
            }
        }

        /// <summary>
        /// Poses the main camera at a random airplane spawn point from the walking-camera provider.
        /// </summary>
        private void SetCameraToWalkingPoint()
        {
            var walkingPoint = _pointWalkingProvider.GetRandomAirplaneSpawnPoint();

            Camera.main.transform.position = walkingPoint.Position;
            Camera.main.transform.rotation = walkingPoint.Rotation;
        }

        /// <summary>
        /// Close already disposes the player and nulls the field, so calling this after Close does
        /// nothing.
        /// </summary>
        public void Dispose()
        {
            _player?.Dispose();
        }
    }
}
