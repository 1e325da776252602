/*
 * Binds every gameplay input event for the local player. Movement supports an auto-run mode, and
 * aim also turns the weapon pivot and moves the camera parent. Buttons cover jumping, shooting,
 * aiming, camera switching, reloading, weapon slots, windows and disconnecting.
 * BuildLocalPlayerInput clears earlier subscriptions, stores the player and hooks its death event.
 * The handlers are closures over that player and over transforms looked up once at build time. The
 * double-tap, move and death handlers share the auto-run flag, and Dispose detaches the death
 * handler from the stored player.
 */
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Common.InputController.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using Network.Interfaces;
using UnityEngine;
using Zenject;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class GameInputBuilder: IInputBuilder
    {
        /// <summary>
        /// While auto-run is on, this replaces the stick input, so the avatar moves straight along
        /// its forward axis.
        /// </summary>
        private static readonly Vector2 MoveDirectionForAutoRun = new Vector2(0f, 1f);
        
        private readonly IInputController _inputController;
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IWeaponDefaultSelector _weaponDefaultSelector;
        private readonly IWeaponSelectorBuilder _weaponSelectorBuilder;
        private readonly INetworkConnector _networkConnector;
        private readonly Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> _windowFsm;
        private IPlayer _player = null;
        /// <summary>
        /// Set by MoveAreaDoubleTapStart, and cleared by MoveAreaDoubleTapFinish and on player
        /// death.
        /// </summary>
        private bool _isInAutoRun;
        
        public GameInputBuilder(
            ICameraControllerSwitcher cameraSwitcher,
            IWeaponDefaultSelector weaponDefaultSelector,
            IWeaponSelectorBuilder weaponSelectorBuilder,
            INetworkConnector networkConnector,
            IInputController inputController,
            Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _cameraSwitcher = cameraSwitcher;
            _weaponDefaultSelector = weaponDefaultSelector;
            _weaponSelectorBuilder = weaponSelectorBuilder;
            _networkConnector = networkConnector;
            _windowFsm = windowFsm;
        }

        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Removes subscriptions left by any earlier builder or earlier call, so handlers bound
            // to a previous player stop firing.
            _inputController.UnSubscribeAll();
            _player = player;
            _player.OnDie += OnPlayerDie;

            _inputController.SubscribeAxis(EInputEvents.MoveAxis, direction =>
            {
                if (_isInAutoRun)
                {
                    direction = MoveDirectionForAutoRun;
                }
                
                // Normalizing makes the direction independent of how far the stick is pushed:
                // (0.3, 0.4) becomes (0.6, 0.8), and a zero vector stays zero. The same direction
                // goes to both the avatar and the player model.
                direction = direction.normalized;
                _player.AvatarsContainer.AvatarController.InputMoveAxis(direction);
                _player.Model.SetMoveDirection(direction);
            });

            // These transforms are resolved once here and captured by the aim handler. Later
            // changes to the avatar's transform points are not picked up until the next build.
            var cameraTransform = _player.AvatarTransformPoints
                .GetTransformByKey(ETransformPointKeys.CameraParent.ToString())
                .GetChild(0);

            var cameraParentTransform = _player.AvatarTransformPoints
                .GetTransformByKey(ETransformPointKeys.CameraParent.ToString());

            var firstPersonWeaponRotatePoint = _player.AvatarTransformPoints
                .GetTransformByKey(ETransformPointKeys.FirstPersonWeaponRotatePoint.ToString());

            var thirdPersonWeaponRotatePoint = _player.AvatarTransformPoints
                .GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponRotatePoint.ToString());

            _inputController.SubscribeAxis(EInputEvents.AimAxis, _player.AvatarsContainer.AvatarController.InputAimAxis);
            _inputController.SubscribeAxis(EInputEvents.AimAxis, _player.AvatarsContainer.AvatarCameraController.SetAimDirection);
            // Rotates the weapon pivot for the active camera mode to match the camera. Then, in
            // both modes, it moves the camera parent onto the first-person pivot position.
            _inputController.SubscribeAxis(EInputEvents.AimAxis, vector2 =>
            {
                if (_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson)
                {
                    firstPersonWeaponRotatePoint.rotation = cameraTransform.rotation;
                }
                else
                {
                    thirdPersonWeaponRotatePoint.rotation = cameraTransform.rotation;
                }
                
                cameraParentTransform.position = firstPersonWeaponRotatePoint.position;
            });
            
            _inputController.SubscribeButtons(EInputEvents.TabButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.PlayersTableWindow);
            });
            _inputController.SubscribeButtons(EInputEvents.EscButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.SettingsGeneral);
            });
            _inputController.SubscribeButtons(EInputEvents.JumpButton, () =>
            {
                // Jump receives a callback that plays the avatar's jump animation and, if a weapon
                // is held, the weapon's jump animation.
                _player.AvatarsContainer.AvatarController.Jump(() =>
                {
                    _player.AvatarsContainer.AvatarAnimationController.PlayAnimation(EAnimationType.Jump);
                    _player.WeaponsContainer.CurrentWeapon?.WeaponAnimatorController.Jump();
                });
            });
            _inputController.SubscribeButtons(EInputEvents.SwitchCameraButton, () =>
            {
                // Toggles between the two camera modes and ends any active aim, so aiming does not
                // carry over into the new view.
                _cameraSwitcher.SetCameraController(_cameraSwitcher.CurrentType == ECameraControllerType.FirstPerson ? 
                    ECameraControllerType.ThirdPerson : 
                    ECameraControllerType.FirstPerson);
                _player.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();
            });
            _inputController.SubscribeButtons(EInputEvents.ShotButton, () =>
            {
                // Shooting needs a current weapon, a player who is not invulnerable, and the
                // weapon's own availability check. If any of these fails, the press is ignored.
                if (_player.WeaponsContainer.CurrentWeapon != null && 
                    !player.IsInvulnerability && 
                    _player.WeaponsContainer.CurrentWeapon.GetShootAvailable())
                {
                    _player.WeaponsContainer.CurrentWeapon.ShotToCameraDirection();
                }
            });
            // Toggles aiming: a press stops aiming if already aiming and starts it otherwise. With
            // no weapon the press does nothing.
            _inputController.SubscribeButtons(EInputEvents.AimButton, () =>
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
            });
            // The method group binds to the Weapons object the player has at this moment; it is
            // not looked up again on each press.
            _inputController.SubscribeButtons(EInputEvents.RemoveWeaponsButton, _player.Inventory.Weapons.RemoveAll);
            _inputController.SubscribeButtons(EInputEvents.InventoryButton, () =>
            {
                _windowFsm.Advance(EGameWindowType.InventoryWindow);
            });

            _inputController.SubscribeButtons(EInputEvents.Weapon1Slot, () =>
            {
                // Slot indices are zero-based. With no current selector, the press does nothing.
                _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(0);
            });
            _inputController.SubscribeButtons(EInputEvents.Weapon2Slot, () =>
            {
                _weaponSelectorBuilder.CurrentWeaponSelector?.SelectWeapon(1);
            });
            _inputController.SubscribeButtons(EInputEvents.WeaponDefaultSlot, () =>
            {
                _weaponDefaultSelector.Select();
            });
            
            _inputController.SubscribeButtons(EInputEvents.ReloadButton, () =>
            {
                // If there is no weapon, or the weapon has no magazine, the press does nothing.
                _player.WeaponsContainer.CurrentWeapon?.WeaponMagazine?.Reload();
            });

            _inputController.SubscribeButtons(EInputEvents.DisconnectButton, () =>
            {
                _networkConnector.Disconnect();
            });

            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapStart, () =>
            {
                _isInAutoRun = true;
            });
            _inputController.SubscribeButtons(EInputEvents.MoveAreaDoubleTapFinish, () =>
            {
                _isInAutoRun = false;
            });
            
            // On lock, movement and aim are zeroed on the avatar, the camera and the model, so
            // none of them keeps the last input. Unlocking sends nothing, so motion resumes only
            // with the next axis event.
            _inputController.SubscribeChangeLockState(inputIsLocked =>
            {
                if (inputIsLocked)
                {
                    _player.AvatarsContainer.AvatarController.InputMoveAxis(UnityEngine.Vector2.zero);
                    _player.AvatarsContainer.AvatarCameraController.SetAimDirection(UnityEngine.Vector2.zero);
                    _player.Model.SetMoveDirection(UnityEngine.Vector2.zero);
                }
            });
        }

        private void OnPlayerDie()
        {
            // Ends auto-run so the flag is not still set when movement input arrives again.
            _isInAutoRun = false;
        }

        public void Dispose()
        {
            // Only the last stored player is unsubscribed. Calling Dispose before any build does
            // nothing.
            if (_player != null)
            {
                _player.OnDie -= OnPlayerDie;
            }
        }
    }
}
