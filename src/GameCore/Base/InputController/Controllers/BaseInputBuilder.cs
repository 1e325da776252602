/*
 * Binds every local-player input event to a gameplay action. Movement and aim axes go to the
 * avatar controller and the model, and buttons drive jumping, shooting, aiming, camera switching,
 * weapon slots, reloading, pickup, windows and disconnecting. BuildLocalPlayerInput is the entry
 * point: it clears earlier bindings, stores the player, caches the avatar's camera and
 * weapon-pivot transforms, and subscribes handlers that all read that stored player and those
 * cached transforms. The auto-run flag is state shared between the handlers: the double-tap events
 * set and clear it, death clears it, and MoveAxis checks it on every axis update. Dispose only
 * detaches the death handler.
 */
using System;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using GameCore.Game.Common.InputController.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using Network.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Base.BaseWindowsFSM.Interfaces;
using GameCore.Base.WeaponCollectorBase.Interfaces;
using UnityEngine;

namespace GameCore.Base.InputController.Controllers
{
    /// <summary>
    /// Input for common gameplay
    /// </summary>
    public class BaseInputBuilder : IInputBuilder, IDisposable
    {
        private readonly IInputController _inputController;
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IWeaponDefaultSelector _weaponDefaultSelector;
        private readonly IWeaponSelectorBuilder _weaponSelectorBuilder;
        private readonly INetworkConnector _networkConnector;
        private readonly IBaseWindowFSM _windowFSM;
        private readonly IWeaponCollectorBase _weaponCollectorBase;

        private static readonly Vector2 MoveDirectionForAutoRun = new Vector2(0f, 1f);

        /// <summary>
        /// True between the double-tap start and finish events, or until the player dies; while it
        /// is true, MoveAxis ignores the real stick input.
        /// </summary>
        private bool _isInAutoRun;

        private IPlayer _player;
        private Transform _cameraTransform;
        private Transform _cameraParentTransform;
        /// <summary>
        /// These are the weapon pivots that AimAxis turns to match the camera, and the current
        /// camera mode decides which of the two is turned.
        /// </summary>
        private Transform _firstPersonWeaponRotatePoint;
        private Transform _thirdPersonWeaponRotatePoint;

        public BaseInputBuilder(ICameraControllerSwitcher cameraSwitcher,
            IWeaponDefaultSelector weaponDefaultSelector, IWeaponSelectorBuilder weaponSelectorBuilder,
            INetworkConnector networkConnector, IInputController inputController, IBaseWindowFSM windowFSM,
            IWeaponCollectorBase weaponCollectorBase)
        {
            _inputController = inputController;
            _cameraSwitcher = cameraSwitcher;
            _weaponDefaultSelector = weaponDefaultSelector;
            _weaponSelectorBuilder = weaponSelectorBuilder;
            _networkConnector = networkConnector;
            _windowFSM = windowFSM;
            _weaponCollectorBase = weaponCollectorBase;
        }

        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Clears every binding from a previous build, so calling this again for a new player
            // does not leave the old handlers attached to the same events.
            _inputController.UnSubscribeAll();
            // The player must be stored before the transform lookups below, because
            // GetAvatarTransformPoints reads _player.
            _player = player;
            _player.OnDie += OnPlayerDie;
            // The camera is taken as the first child of the CameraParent point. Parent and child
            // are cached separately because AimAxis reads the rotation of one and moves the other.
            _cameraTransform = GetAvatarTransformPoints(ETransformPointKeys.CameraParent).GetChild(0);
            _cameraParentTransform = GetAvatarTransformPoints(ETransformPointKeys.CameraParent);
            _firstPersonWeaponRotatePoint = GetAvatarTransformPoints(ETransformPointKeys.FirstPersonWeaponRotatePoint);
            _thirdPersonWeaponRotatePoint = GetAvatarTransformPoints(ETransformPointKeys.ThirdPersonWeaponRotatePoint);
            _inputController.SubscribeAxis(EInputEvents.MoveAxis, MoveAxis);
            _inputController.SubscribeAxis(EInputEvents.AimAxis, AimAxis);
            _inputController.SubscribeButtons(EInputEvents.EscButton,
                () => { _windowFSM.Switch(EBaseWindowType.SettingsGeneral); });
            _inputController.SubscribeButtons(EInputEvents.JumpButton, JumpButton);
            _inputController.SubscribeButtons(EInputEvents.SwitchCameraButton, SwitchCameraButton);
            _inputController.SubscribeButtons(EInputEvents.ShotButton, ShotButton);
            _inputController.SubscribeButtons(EInputEvents.AimButton, AimButton);
            _inputController.SubscribeButtons(EInputEvents.ActionButton, _weaponCollectorBase.TryToCollectWeapon);
            // The method group is bound to the inventory of the player passed here, so it keeps
            // targeting that inventory until the next build.
            _inputController.SubscribeButtons(EInputEvents.RemoveWeaponsButton, _player.Inventory.Weapons.RemoveAll);
            _inputController.SubscribeButtons(EInputEvents.InventoryButton,
                () => { _windowFSM.Switch(EBaseWindowType.InventoryWindow); });
            _inputController.SubscribeButtons(EInputEvents.Weapon1Slot,
                () => { _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(0); });
            _inputController.SubscribeButtons(EInputEvents.Weapon2Slot,
                () => { _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(1); });
            _inputController.SubscribeButtons(EInputEvents.WeaponDefaultSlot, _weaponDefaultSelector.Select);
            _inputController.SubscribeButtons(EInputEvents.ReloadButton,
                () =>
                {
                    _player.WeaponsContainer.CurrentWeapon?.WeaponMagazine?.Reload();
                });
            _inputController.SubscribeButtons(EInputEvents.DisconnectButton, _networkConnector.Disconnect);
            // Double-tap start and finish toggle auto-run, and MoveAxis reads the flag on its next
            // call.
            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapStart, () => { _isInAutoRun = true; });
            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapFinish, () => { _isInAutoRun = false; });
            _inputController.SubscribeChangeLockState(ChangeLockState);
        }

        /// <summary>
        /// Point keys are looked up by the enum member's name; for example,
        /// ETransformPointKeys.CameraParent becomes the string "CameraParent".
        /// </summary>
        private Transform GetAvatarTransformPoints(ETransformPointKeys transformPointKeys)
        {
            string key = transformPointKeys.ToString();
            return _player.AvatarTransformPoints.GetTransformByKey(key);
        }

        /// <summary>
        /// Feeds the aim delta to both the avatar and its camera. It then copies the camera
        /// rotation onto the weapon pivot of the active camera mode, so the held weapon faces where
        /// the camera looks.
        /// </summary>
        private void AimAxis(Vector2 vector)
        {
            _player.AvatarsContainer.AvatarController.InputAimAxis(vector);
            _player.AvatarsContainer.AvatarCameraController.SetAimDirection(vector);

            if (_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson)
            {
                _firstPersonWeaponRotatePoint.rotation = _cameraTransform.rotation;
            }
            else
            {
                _thirdPersonWeaponRotatePoint.rotation = _cameraTransform.rotation;
            }

            // In both modes the camera rig is moved to the first-person pivot position after the
            // rotation is copied.
            _cameraParentTransform.position = _firstPersonWeaponRotatePoint.position;
        }

        /// <summary>
        /// Auto-run replaces whatever the stick reports with straight forward (0, 1). The result is
        /// then normalized, so (3, 4) becomes (0.6, 0.8) and a zero vector stays zero, which keeps
        /// speed independent of stick magnitude.
        /// </summary>
        private void MoveAxis(Vector2 direction)
        {
            if (_isInAutoRun)
            {
                direction = MoveDirectionForAutoRun;
            }

            direction = direction.normalized;

            _player.AvatarsContainer.AvatarController.InputMoveAxis(direction);
            _player.Model.SetMoveDirection(direction);
        }

        /// <summary>
        /// Locking input zeroes movement and aim on the avatar, camera and model, so the player
        /// does not keep moving with the last axis value received. Unlocking changes nothing and
        /// waits for fresh axis input.
        /// </summary>
        private void ChangeLockState(bool inputIsLocked)
        {
            if (inputIsLocked)
            {
                _player.AvatarsContainer.AvatarController.InputMoveAxis(Vector2.zero);
                _player.AvatarsContainer.AvatarCameraController.SetAimDirection(Vector2.zero);
                _player.Model.SetMoveDirection(Vector2.zero);
            }
        }

        /// <summary>
        /// Toggles aiming on the current weapon and does nothing when no weapon is held.
        /// </summary>
        private void AimButton()
        {
            if (_player.WeaponsContainer.CurrentWeapon != null)
            {
                if (_player.WeaponsContainer.CurrentWeapon.AimBehavior.AimState)
                {
                    _player.WeaponsContainer.CurrentWeapon.AimBehavior.StopAim();
                }
                else
                {
                    _player.WeaponsContainer.CurrentWeapon.AimBehavior.StartAim();
                }
            }
        }

        private void ShotButton()
        {
            // A shot needs a held weapon, a player who is not invulnerable, and a weapon that
            // reports it can shoot. The checks short-circuit in that order, so GetShootAvailable
            // is never called without a weapon.
            if (_player.WeaponsContainer.CurrentWeapon != null && !_player.IsInvulnerability &&
                _player.WeaponsContainer.CurrentWeapon.GetShootAvailable())
            {
                _player.WeaponsContainer.CurrentWeapon.ShotToCameraDirection();
            }
        }

        /// <summary>
        /// Flips between first and third person, where any type other than FirstPerson goes to
        /// FirstPerson. It then ends aiming so the aim state does not carry into the new view.
        /// </summary>
        private void SwitchCameraButton()
        {
            if (_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson)
            {
                _cameraSwitcher.SetCameraController(ECameraControllerType.ThirdPerson);
            }
            else
            {
                _cameraSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
            }

            _player.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();
        }

        private void JumpButton()
        {
            // The avatar jump animation and the weapon's jump animation are passed as a callback,
            // so they run only when the avatar controller invokes it.
            _player.AvatarsContainer.AvatarController.Jump(() =>
            {
                _player.AvatarsContainer.AvatarAnimationController.PlayAnimation(EAnimationType.Jump);
                _player.WeaponsContainer.CurrentWeapon?.WeaponAnimatorController.Jump();
            });
        }

        /// <summary>
        /// Dying clears auto-run so it does not carry over past death.
        /// </summary>
        private void OnPlayerDie()
        {
            _isInAutoRun = false;
        }

        /// <summary>
        /// Only the death handler is detached here, and only from the last player passed to
        /// BuildLocalPlayerInput; the input bindings stay registered with the input controller.
        /// </summary>
        public void Dispose()
        {
            if(_player != null)
                _player.OnDie -= OnPlayerDie;
        }
    }
}
