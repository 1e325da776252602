/*
 * Implements scope aiming. StartAim switches to the first-person camera, hides the weapon model,
 * sets the Sniper FOV, scales input sensitivity down and swaps most HUD buttons for the scope
 * overlay; StopAim restores all of these. Reload events from the magazine drop out of aim when a
 * reload starts and re-enter it when the reload is done, if the weapon is still selected and the
 * owner has not died in between. SetWeapon subscribes to owner and magazine events and Dispose
 * unsubscribes, so SetWeapon must run before Dispose.
 */
using System;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim
{
    public class SniperWeaponAimBehavior : IWeaponAimBehavior
    {
        public event Action<bool> OnChangeAimState;
        /// <summary>
        /// Unlike the normal behavior, the event is raised explicitly at the end of StartAim and
        /// StopAim, even when the value did not change.
        /// </summary>
        public bool AimState { get; private set; }
        
        private readonly IInputController _inputController;
        private readonly IHudController _hudController;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;

        private IWeapon _weapon;
        private IAvatarCameraController _avatarCameraController;

        /// <summary>
        /// The camera type active before aiming, restored by StopAim.
        /// </summary>
        private ECameraControllerType _startCameraControllerType;

        private float _normalSensetiveValue;

        /// <summary>
        /// Example: a normal sensitivity of 2.5 becomes 0.4 while scoped.
        /// </summary>
        private const float SensetiveRation = 0.16f;

        /// <summary>
        /// Set when a reload interrupts aiming. It is cleared when aim resumes after the reload or
        /// when the owner dies.
        /// </summary>
        private bool _needReturnToAim;
        /// <summary>
        /// Lets StopAim restore the camera only after a StartAim actually ran. A stop without a
        /// start, or a start refused during reload, therefore never switches to an unset camera
        /// type.
        /// </summary>
        private bool _wasStartAim;

        public SniperWeaponAimBehavior(
            IInputController inputController,
            IHudController hudController,
            ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _hudController = hudController;
            _cameraControllerSwitcher = cameraControllerSwitcher;

            _inputController = inputController;
            if (_inputController != null)
            {
                // Initial value only; it is read again on every StartAim.
                _normalSensetiveValue = _inputController.Sensetive;
            }
        }

        public void SetWeapon(IWeapon weapon)
        {
            _weapon = weapon;
            _weapon.Owner.OnDie += OnWeaponOwnerDie;
            _weapon.WeaponMagazine.OnReload += OnWeaponMagazineReload;
        }

        private void OnWeaponOwnerDie()
        {
            _needReturnToAim = false;
        }

        /// <summary>
        /// Trace: while aiming, Start sets _needReturnToAim and stops aiming. Done then clears the
        /// flag and aims again only if the weapon is still selected. A death during the reload
        /// clears the flag, so Done does nothing.
        /// </summary>
        private void OnWeaponMagazineReload(EReloadState reloadState)
        {
            if (reloadState == EReloadState.Start)
            {
                if (AimState)
                {
                    _needReturnToAim = true;
                    StopAim();
                }
            }
            else if (reloadState == EReloadState.Done)
            {
                if (!AimState && _needReturnToAim)
                {
                    _needReturnToAim = false;
                    if (_weapon.Selected)
                    {
                        StartAim();
                    }
                }
            }
        }

        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            _avatarCameraController = avatarCameraController;
        }

        public void StartAim()
        {
            // Aiming is refused during a reload: no state changes and no event is raised.
            if (_weapon.WeaponMagazine.IsReloading)
            {
                return;
            }

            AimState = true;
            _wasStartAim = true;

            if (_cameraControllerSwitcher != null)
            {
                // Captured before the switch below, so StopAim can return to it.
                _startCameraControllerType = _cameraControllerSwitcher.CurrentType;
            }
            
            _cameraControllerSwitcher?.SetCameraController(ECameraControllerType.FirstPerson);
            _weapon.WeaponAnimatorController.SetAimingState(true);
            _weapon.SetVisible(false);

            _avatarCameraController?.SetFovState(ECameraFovState.Sniper);

            if (_inputController != null)
            {
                // The current sensitivity is read just before scaling, so StopAim writes back
                // whatever value was in effect when aiming began.
                _normalSensetiveValue = _inputController.Sensetive;
                _inputController.SetSensetive(_normalSensetiveValue * SensetiveRation);
            }

            if (_hudController != null)
            {
                _hudController.SetElementState(EHudControllerElement.InventoryButton, false);
                _hudController.SetElementState(EHudControllerElement.Crosshire, false);
                _hudController.SetElementState(EHudControllerElement.ActionButton, false);
                _hudController.SetElementState(EHudControllerElement.PlayersTableButton, false);
                _hudController.SetElementState(EHudControllerElement.SwitchCameraButton, false);
                _hudController.SetElementState(EHudControllerElement.WeaponSelector, false);
                _hudController.SetElementState(EHudControllerElement.SniperScope, true);
            }
            
            OnChangeAimState?.Invoke(AimState);
        }

        public void StopAim()
        {
            // StopAim runs every restore step even when not aiming, for example when called from a
            // reload start.
            AimState = false;
            
            _weapon.SetVisible(true);
            if (_wasStartAim)
            {
                _cameraControllerSwitcher?.SetCameraController(_startCameraControllerType);
            }
            
            _weapon.WeaponAnimatorController.SetAimingState(false);
            _avatarCameraController?.SetFovState(ECameraFovState.Normal);
            _inputController?.SetSensetive(_normalSensetiveValue);

            if (_hudController != null)
            {
                _hudController.SetElementState(EHudControllerElement.InventoryButton, true);
                _hudController.SetElementState(EHudControllerElement.Crosshire, false);
                _hudController.SetElementState(EHudControllerElement.PlayersTableButton, true);
                _hudController.SetElementState(EHudControllerElement.SwitchCameraButton, true);
                _hudController.SetElementState(EHudControllerElement.WeaponSelector, true);
                _hudController.SetElementState(EHudControllerElement.SniperScope, false);

                // The action button is re-enabled only while the owner has dropped items in reach,
                // rather than unconditionally.
                if (_weapon.Owner.AvatarHittingController.DropItemsInAreaCount != 0)
                {
                    _hudController.SetElementState(EHudControllerElement.ActionButton, true);
                }
                else
                {
                    _hudController.SetElementState(EHudControllerElement.ActionButton, false);
                }
            }

            _wasStartAim = false;

            OnChangeAimState?.Invoke(AimState);
        }

        public void Dispose()
        {
            _weapon.Owner.OnDie -= OnWeaponOwnerDie;
            _weapon.WeaponMagazine.OnReload -= OnWeaponMagazineReload;
        }
    }
}
