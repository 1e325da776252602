/*
 * Builds a ready-to-use weapon for a character from a weapon key. It reads the weapon data and
 * spawns the weapon object from the pool under that same key. It then adds a local or remote view
 * component to the object and parents the object to the owner's third-person weapon pivot. The
 * logic object is either WeaponDefault or Weapon, and its behaviours are chosen by EWeaponType.
 * The view is bound to the logic before any owner-specific setup. Only non-bot players then get a
 * camera controller and an RPC controller, and the weapon is hidden before it is returned.
 */
using UnityEngine;

using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;

using General.Pool.Interfaces;

using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;

using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Dispersion;

using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Magazine;
using GameCore.Game.Common.Inventory.Weapons.Data;

using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;

using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

using GameCore.Game.Common.Inventory.Weapons.Weapon.Views;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;

using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers {

    /// <summary>
    /// Holds only injected services and keeps no per-weapon state, so one instance can build
    /// weapons for any number of owners.
    /// </summary>
    public class WeaponFactory : IWeaponFactory {

        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IBulletFactory _bulletFactory;
        private readonly IPoolWrapper _poolWrapper;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IHudController _hudController;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IInputController _inputController;
        private readonly IAudioController _audioController;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityAPI _unityAPI;

        public WeaponFactory(
            IWeaponDataProvider weaponDataProvider,
            IBulletFactory bulletFactory,
            IPoolWrapper poolWrapper,
            IUnityTimeProvider timeProvider,
            IUnityEventMediator unityEventMediator,
            IHudController hudController,
            ICameraControllerSwitcher cameraControllerSwitcher,
            IUnityAPI unityAPI,
            IInputController inputController,
            IAudioController audioController,
            ICharactersStorage charactersStorage) {
            _weaponDataProvider = weaponDataProvider;
            _bulletFactory = bulletFactory;
            _poolWrapper = poolWrapper;
            _timeProvider = timeProvider;
            _unityEventMediator = unityEventMediator;
            _hudController = hudController;
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _inputController = inputController;
            _audioController = audioController;
            _charactersStorage = charactersStorage;
            _unityAPI = unityAPI;
        }

        /// <summary>
        /// The key is used three ways: to look up data, as the inventory item id, and as the pool
        /// entry to spawn. So a key must exist in both the data provider and the pool.
        /// </summary>
        public IWeapon CreateWeapon(string weaponKey, ICharacter owner) {
            var weaponData = _weaponDataProvider.GetWeaponData(weaponKey);
            // Each weapon becomes an inventory item of type Weapon with a count of 1, using the
            // icon from its data.
            var inventoryItem = new InventoryItemData(weaponKey, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1);
            // Spawned at the origin with no parent. The pivot parenting below sets the real
            // placement.
            var weaponObject = _poolWrapper.Spawn(weaponKey, Vector3.zero, Quaternion.identity, null);
            bool isDefault = weaponData.WeaponType == EWeaponType.Default;
            // Bots count as local here. For example, a bot's rifle gets a LocalWeaponView with a
            // rotate point, while a character that is neither local nor a bot gets a
            // RemoteWeaponView.
            var view = owner.IsLocal || owner.IsBot
                    ? BuildLocalView(isDefault, weaponObject, owner.AvatarTransformPoints, out var bulletSpawnPoint)
                    : BuildRemoteView(isDefault,weaponObject, out bulletSpawnPoint);
            // Parenting comes before the local resets, so zero position, unit scale and the fixed
            // -90 degree X rotation are all relative to the owner's ThirdPersonWeaponPivot.
            weaponObject.transform.SetParent(owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString()));
            weaponObject.transform.localPosition = Vector3.zero;
            weaponObject.transform.localScale = Vector3.one;
            weaponObject.transform.localRotation = Quaternion.Euler(-90, 0, 0);
            // Default-type weapons skip the bullet factory, dispersion and magazine. Every other
            // type gets the full Weapon with all three. Each branch builds its own animator
            // controller bound to the spawned object.
            var weapon = isDefault ? (IWeapon) new WeaponDefault(owner, CreateWeaponAnimatorController(weaponObject), weaponData, 
                CreateWeaponAimBehavior(owner, weaponData), inventoryItem, _audioController, _charactersStorage, _unityAPI, _unityEventMediator) :
            new Weapon(owner, weaponData, inventoryItem, _bulletFactory, 
                CreateDipersionBehavior(weaponData), CreateWeaponMagazine(owner, weaponData), CreateWeaponAnimatorController(weaponObject), 
                CreateWeaponAimBehavior(owner, weaponData), _timeProvider, _audioController);
            weapon.Bind(view);
            // Bots are excluded even if they implement IPlayer, so only a human player's weapon
            // gets the avatar camera controller and a network RPC controller.
            if (!owner.IsBot && owner is IPlayer player) {
                weapon.AimBehavior.SetAvatarCameraController(player.AvatarsContainer.AvatarCameraController);
                weapon.SetRpcController(player.NetworkContainer.NetworkRpcController);
            }
            // The weapon is returned hidden, so a new weapon is not shown until a caller makes it
            // visible.
            weapon.SetVisible(false);
            return weapon;
        }

        /// <summary>
        /// Static spread for Default, Melee, Pistol and Shotgun; time-smoothed spread for Sniper,
        /// Rifle, SubmashineGun and MashineGun. Any other enum value throws.
        /// </summary>
        private IDispersionBehavior CreateDipersionBehavior(WeaponData weaponData) {
            IDispersionBehavior behavior;
            switch (weaponData.WeaponType) {
                case EWeaponType.Default:
                case EWeaponType.Melee:
                case EWeaponType.Pistol:
                case EWeaponType.Shotgun:
                    behavior = new StaticDipersion();
                    break;
                case EWeaponType.Sniper:
                case EWeaponType.Rifle:
                case EWeaponType.SubmashineGun:
                case EWeaponType.MashineGun:
                    behavior = new TimeSmoothDipersion(_unityEventMediator, _timeProvider);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            // Both kinds receive the weapon data after construction, not through their
            // constructors.
            behavior.SetWeaponData(weaponData);
            return behavior;
        }

        /// <summary>
        /// Every non-default type uses the same magazine kind; CreateWeapon calls this only for
        /// non-default weapons.
        /// </summary>
        private IWeaponMagazine CreateWeaponMagazine(ICharacter owner, WeaponData weaponData) {
            return new DefaultMagazine(owner, weaponData, _unityEventMediator);
        }

        /// <summary>
        /// HUD, input and camera switcher are passed only when the owner is local and not a bot;
        /// otherwise the behaviour gets nulls. For example, a remote player's Rifle gets
        /// NormalWeaponAimBehavior(null). Unlisted types throw.
        /// </summary>
        private IWeaponAimBehavior CreateWeaponAimBehavior(ICharacter owner, WeaponData weaponData) {
            switch (weaponData.WeaponType) {
                case EWeaponType.Default:
                case EWeaponType.Melee:
                    return new NothingWeaponAimBehavior();
                case EWeaponType.Pistol:
                case EWeaponType.Shotgun:
                case EWeaponType.Rifle:
                case EWeaponType.SubmashineGun:
                case EWeaponType.MashineGun:
                    return new NormalWeaponAimBehavior(owner.IsLocal && !owner.IsBot ? _hudController : null);
                case EWeaponType.Sniper:
                    var hudController = owner.IsLocal && !owner.IsBot ? _hudController : null;
                    return new SniperWeaponAimBehavior(owner.IsLocal && !owner.IsBot ? _inputController : null, 
                        hudController, owner.IsLocal && !owner.IsBot ? _cameraControllerSwitcher : null);
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Expects a WeaponAnimatorView on the spawned object and returns a new controller bound to
        /// it.
        /// </summary>
        private IWeaponAnimatorController CreateWeaponAnimatorController(GameObject weaponView) {
            var animatorController = new WeaponAnimatorController();
            var view = weaponView.GetComponent<WeaponAnimatorView>();
            animatorController.Bind(view);
            return animatorController;
        }

        /// <summary>
        /// Local views differ from remote ones in taking the avatar's ThirdPersonWeaponRotatePoint,
        /// which they use for aiming rotation.
        /// </summary>
        private IView<EWeaponLogicUnit> BuildLocalView(bool isDefault, GameObject weaponObject, AvatarTransformPoints avatarTransformPoints, out Transform shotPoint) {
            var view = isDefault ? CreateDefaultLocalView(weaponObject, avatarTransformPoints, out shotPoint) : 
                CreateLocalView(weaponObject, avatarTransformPoints, out shotPoint);
            return view;
        }

        /// <summary>
        /// AddComponent on an active object runs the view's Awake at once, which sets
        /// SpawnBulletPoint before it is read into shotPoint here.
        /// </summary>
        private IView<EWeaponLogicUnit> CreateDefaultLocalView(GameObject weaponObject, AvatarTransformPoints avatarTransformPoints, out Transform shotPoint) {
            var view = weaponObject.AddComponent<LocalWeaponDefaultView>();
            view.SetRotateObject(avatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponRotatePoint.ToString()));
            view.SetDependeces(_poolWrapper);
            shotPoint = view.SpawnBulletPoint;
            return view;    
        }

        private IView<EWeaponLogicUnit> CreateLocalView(GameObject weaponObject, AvatarTransformPoints avatarTransformPoints, out Transform shotPoint) {
            var view = weaponObject.AddComponent<LocalWeaponView>();
            view.SetRotateObject(avatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponRotatePoint.ToString()));
            view.SetDependeces(_poolWrapper);
            shotPoint = view.SpawnBulletPoint;
            return view;
        }

        /// <summary>
        /// Remote views need only the pool; they get no rotate object.
        /// </summary>
        private IView<EWeaponLogicUnit> BuildRemoteView(bool isDefault, GameObject weaponObject, out Transform shotPoint) 
            => isDefault ? CreateDefaultRemoteView(weaponObject, out shotPoint) : CreateRemoteView(weaponObject, out shotPoint);

        private IView<EWeaponLogicUnit> CreateDefaultRemoteView(GameObject weaponObject, out Transform shotPoint) {
            var view = weaponObject.AddComponent<RemoteWeaponDefaultView>();
            view.SetDependeces(_poolWrapper);
            shotPoint = view.SpawnBulletPoint;
            return view;
        }

        private IView<EWeaponLogicUnit> CreateRemoteView(GameObject weaponObject, out Transform shotPoint) {
            var view = weaponObject.AddComponent<RemoteWeaponView>();
            view.SetDependeces(_poolWrapper);
            shotPoint = view.SpawnBulletPoint;
            return view;
        }
    }
}
