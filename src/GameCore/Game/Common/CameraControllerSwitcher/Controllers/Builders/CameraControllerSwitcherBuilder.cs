/*
 * Wires the player's first-person, third-person and airplane camera controllers into one camera
 * switcher and keeps the avatar, weapon aiming and HUD crosshair in step with the active camera.
 * Initialize must run before BuildGameCameraSwitcher, because the build subscribes to events on
 * the stored player. BuildAirplaneCameraSwitcher must run before the airplane type is selected,
 * because its switch handler reads the stored airplane controller. Every camera change reaches
 * OnChangeCameraController through the switcher's OnChangeCamera event, which picks a per-type
 * handler that also records the active controller. Weapon events refresh weapon states for the
 * current view, and player disposal detaches the active camera.
 */
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using UnityEngine;

namespace GameCore.Game.Common.CameraControllerSwitcher.Controllers.Builders
{
    public class CameraControllerSwitcherBuilder : ICameraControllerSwitcherBuilder
    {
        /// <summary>
        /// Direction calibration handed to the avatar controller in third person; first person
        /// passes 0 instead.
        /// </summary>
        private const float DefaultPlayerDirectionCalibration = 0.08f;

        /// <summary>
        /// Viewport-normalised points, one per view, each used twice: as the crosshair anchor min
        /// and max, and as the constructor argument of that view's weapon update states, so the
        /// crosshair and the weapon states share one point.
        /// </summary>
        private static readonly Vector2 FirstPersonViewportShot = new Vector2(0.5f, 0.5f);
        private static readonly Vector2 ThirdPersonViewportShot = new Vector2(0.455f, 0.5f);
        /// <summary>
        /// Offset applied to the avatar camera controller every time third person is entered.
        /// </summary>
        private static readonly Vector3 CameraStandartOffset = new Vector3(1f, 0.5f, -5f);

        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IHudController _hudController;
        private readonly IPlayerViewsFactory _playerViewsFactory;

        /// <summary>
        /// Set by Initialize; every handler below dereferences it, so it must be set before any
        /// event fires.
        /// </summary>
        private IPlayer _player;

        /// <summary>
        /// Set only by BuildAirplaneCameraSwitcher and read only by the airplane switch handler.
        /// </summary>
        private IAirplaneController _airplaneController;

        private IAvatarCameraController _firstPersonController;
        private IAvatarCameraController _thirdPersonController;
        /// <summary>
        /// Last controller activated by a switch handler, detached in OnPlayerDispose; null until
        /// the first switch.
        /// </summary>
        private ICameraController _currentCameraController;

        private WeaponFirstPersonCameraUpdateStates _firstPerson;
        private WeaponThirdPersonCameraUpdateStates _thirdPerson;
        
        /// <summary>
        /// Camera type re-selected on each player spawn.
        /// </summary>
        private ECameraControllerType _cameraTypeAfterRespawn;

        public CameraControllerSwitcherBuilder(ICameraControllerSwitcher cameraControllerSwitcher, IHudController hudController,
            IPlayerViewsFactory playerViewsFactory)
        {
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _hudController = hudController;
            _playerViewsFactory = playerViewsFactory;

            // Subscribed here and removed only in Dispose, so the builder reacts to every switch
            // made through this switcher, whoever makes it.
            _cameraControllerSwitcher.OnChangeCamera += OnChangeCameraController;
        }

        public void Initialize(IPlayer player, ECameraControllerType cameraTypeAfterRespawn)
        {
            _player = player;
            // OnPlayerDispose removes this subscription itself, so the handler runs once per
            // player.
            _player.OnDispose += OnPlayerDispose;

            _cameraTypeAfterRespawn = cameraTypeAfterRespawn;
        }

        public ICameraControllerSwitcher BuildGameCameraSwitcher(GameObject playerView)
        {
            // Both avatar controllers are built from the same transform points and the same main
            // camera object, so the two views drive one camera.
            var transformPoints = playerView.GetComponent<AvatarTransformPoints>();
            var camera = Camera.main.gameObject;

            // Calling this build twice on one switcher throws, because the switcher rejects a
            // second controller for the same type.
            BuildFirstPersonCameraController(transformPoints, camera);
            BuildThirdPersonCameraController(transformPoints, camera);

            // Each spawn re-selects the configured type through the switcher, which fires
            // OnChangeCameraController again and reapplies the avatar, weapon and HUD setup.
            _player.OnSpawn += () =>
            {
                _cameraControllerSwitcher.SetCameraController(_cameraTypeAfterRespawn);
            };

            // A current-weapon change refreshes weapon states and also makes the animation
            // controller send its weapon-change event.
            _player.WeaponsContainer.OnChangeCurrentWeapon += weaponKey =>
            {
                OnWeaponChange();
                
                _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            };

            // Adding or removing an inventory weapon refreshes weapon states without the animation
            // call.
            _player.Inventory.Weapons.OnAddItem += (item, index) =>
            {
                OnWeaponChange();
            };
            
            _player.Inventory.Weapons.OnRemoveItem += (item, index) =>
            {
                OnWeaponChange();
            };

            return _cameraControllerSwitcher;
        }

        public ICameraControllerSwitcher BuildAirplaneCameraSwitcher(IAirplaneController airplaneController)
        {
            _airplaneController = airplaneController;
            
            // Registered under Airplane; the switcher throws if an airplane controller was already
            // added.
            _cameraControllerSwitcher.Add(ECameraControllerType.Airplane, airplaneController.AirplaneCameraController);

            return _cameraControllerSwitcher;
        }

        private void BuildThirdPersonCameraController(AvatarTransformPoints transformPoints, GameObject camera)
        {
            _thirdPerson = new WeaponThirdPersonCameraUpdateStates(ThirdPersonViewportShot);
            
            _thirdPersonController = _playerViewsFactory.CreateAvatarThirdPersonCameraController(transformPoints, camera);
            _cameraControllerSwitcher.Add(ECameraControllerType.ThirdPerson, _thirdPersonController);
        }

        private void BuildFirstPersonCameraController(AvatarTransformPoints transformPoints, GameObject camera)
        {
            _firstPerson = new WeaponFirstPersonCameraUpdateStates(FirstPersonViewportShot);
            
            _firstPersonController = _playerViewsFactory.CreateAvatarFirstPersonCameraController(transformPoints, camera);
            _cameraControllerSwitcher.Add(ECameraControllerType.FirstPerson, _firstPersonController);
        }

        /// <summary>
        /// Types other than these three do nothing and leave _currentCameraController unchanged.
        /// </summary>
        private void OnChangeCameraController(ECameraControllerType controllerType)
        {
            switch (controllerType)
            {
                case ECameraControllerType.FirstPerson:
                    OnFirstPersonCameraSwitch();
                    break;
                case ECameraControllerType.ThirdPerson:
                    OnThirdPersonCameraSwitch();
                    break;
                case ECameraControllerType.Airplane:
                    OnAirplaneCameraSwitch();
                    break;
            }
        }

        private void OnFirstPersonCameraSwitch()
        {
            // The container's camera controller is swapped first, because the aim binding below
            // reads it back from the container.
            _player.AvatarsContainer.SetAvatarCameraController(_firstPersonController);
            // Hides the avatar body in first person; the third-person handler shows it again.
            _player.AvatarsContainer.AvatarController.SetVisible(false);

            // Weapon states for the new view are rebuilt from the equipped items.
            _firstPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetEquipedItems());
            
            var weapon = _player.WeaponsContainer.CurrentWeapon;
            // With no current weapon, aiming is left untouched.
            weapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);

            _player.SetCameraControllerType(ECameraControllerType.FirstPerson);
            _player.AvatarsContainer.AvatarController.SetDirectionCalibrationValue(0);
            
            _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            
            // Setting anchor min and max to the same point and the anchored position to zero
            // places the crosshair and hit marker exactly on that point, for example screen centre
            // for (0.5, 0.5).
            _hudController.SetElementAnchors(EHudControllerElement.Crosshire, FirstPersonViewportShot, FirstPersonViewportShot);
            _hudController.SetElementAnchors(EHudControllerElement.CrosshireHit, FirstPersonViewportShot, FirstPersonViewportShot);

            _hudController.SetElementAnchoredPosition(EHudControllerElement.Crosshire, Vector2.zero);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.CrosshireHit, Vector2.zero);

            _currentCameraController = _firstPersonController;
        }

        private void OnThirdPersonCameraSwitch()
        {
            _player.AvatarsContainer.SetAvatarCameraController(_thirdPersonController);
            _player.AvatarsContainer.AvatarController.SetVisible(true);
            
            _thirdPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetEquipedItems());
            
            var weapon = _player.WeaponsContainer.CurrentWeapon;
            weapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
            
            _player.SetCameraControllerType(ECameraControllerType.ThirdPerson);
            _player.AvatarsContainer.AvatarController.SetDirectionCalibrationValue(DefaultPlayerDirectionCalibration);
            // Resets the camera offset to (1, 0.5, -5) on every entry into third person.
            _player.AvatarsContainer.AvatarCameraController.SetCameraOffsets(CameraStandartOffset);
            
            _player.AvatarsContainer.AvatarAnimationController.OnWeaponChange();
            
            // Moves both crosshair elements to x 0.455 of the viewport width, for example about
            // 874 px on a 1920 px wide screen.
            _hudController.SetElementAnchors(EHudControllerElement.Crosshire, ThirdPersonViewportShot, ThirdPersonViewportShot);
            _hudController.SetElementAnchors(EHudControllerElement.CrosshireHit, ThirdPersonViewportShot, ThirdPersonViewportShot);

            _hudController.SetElementAnchoredPosition(EHudControllerElement.Crosshire, Vector2.zero);
            _hudController.SetElementAnchoredPosition(EHudControllerElement.CrosshireHit, Vector2.zero);
            
            _currentCameraController = _thirdPersonController;
        }

        private void OnAirplaneCameraSwitch()
        {
            // Parents the airplane camera to the airplane's camera transform, copies that
            // transform's world Euler angles and turns late updates on.
            _airplaneController.AirplaneCameraController.SetCameraParent(_airplaneController.CameraTransformParent);
            _airplaneController.AirplaneCameraController.SetRotation(_airplaneController.CameraTransformParent.eulerAngles);
            _airplaneController.AirplaneCameraController.SetLateUpdateState(true);
            
            _currentCameraController = _airplaneController.AirplaneCameraController;
        }

        private void OnWeaponChange()
        {
            // Any current type other than first person, airplane included, refreshes the
            // third-person states.
            if (_cameraControllerSwitcher.CurrentType == ECameraControllerType.FirstPerson)
            {
                _firstPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetContainsItems());
            }
            else
            {
                _thirdPerson.UpdateWeaponsStates(_player.Inventory.Weapons.GetContainsItems());
            }

            // Rebinds the current weapon's aim to whichever avatar camera controller the container
            // now holds.
            var weapon = _player.WeaponsContainer.CurrentWeapon;
            weapon?.AimBehavior.SetAvatarCameraController(_player.AvatarsContainer.AvatarCameraController);
        }

        private void OnPlayerDispose()
        {
            // Stops late updates and clears the parent of the last active controller; does nothing
            // if no switch has happened yet.
            _currentCameraController?.SetLateUpdateState(false);
            _currentCameraController?.SetCameraParent(null);

            _player.OnDispose -= OnPlayerDispose;
        }

        public void Dispose()
        {
            // Removes the switcher subscription made in the constructor.
            _cameraControllerSwitcher.OnChangeCamera -= OnChangeCameraController;
        }
    }
}
