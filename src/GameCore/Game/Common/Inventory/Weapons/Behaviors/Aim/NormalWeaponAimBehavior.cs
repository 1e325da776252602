/*
 * Implements ordinary aiming: it toggles the aim flag, the crosshair HUD element, the weapon
 * animator's aiming state and the camera FOV between Aiming and Normal. SetWeapon must be called
 * before StartAim or StopAim, because the weapon is used without a null check. The HUD and camera
 * controllers are optional and are skipped when null.
 */
using System;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim
{
    public class NormalWeaponAimBehavior : IWeaponAimBehavior
    {
        public event Action<bool> OnChangeAimState;
        
        /// <summary>
        /// OnChangeAimState fires only on a real change, so calling StartAim twice notifies once.
        /// </summary>
        public bool AimState
        {
            get => _aimState;
            private set
            {
                if (_aimState != value)
                {
                    _aimState = value;
                    OnChangeAimState?.Invoke(value);
                }
            }
        }

        private readonly IHudController _hudController;

        private IWeapon _weapon;
        /// <summary>
        /// Set later through SetAvatarCameraController, so it may still be null during aiming, and
        /// FOV changes are then skipped.
        /// </summary>
        private IAvatarCameraController _avatarCameraController;

        private bool _aimState;
        
        public NormalWeaponAimBehavior(IHudController hudController)
        {
            _hudController = hudController;
        }

        public void SetWeapon(IWeapon weapon)
        {
            _weapon = weapon;
        }

        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            _avatarCameraController = avatarCameraController;
        }

        public void StartAim()
        {
            AimState = true;
            _hudController?.SetElementState(EHudControllerElement.Crosshire, true);
            
            _weapon.WeaponAnimatorController.SetAimingState(true);
            _avatarCameraController?.SetFovState(ECameraFovState.Aiming);
        }

        public void StopAim()
        {
            AimState = false;
            _hudController?.SetElementState(EHudControllerElement.Crosshire, true);
            
            _weapon.WeaponAnimatorController.SetAimingState(false);
            _avatarCameraController?.SetFovState(ECameraFovState.Normal);
        }

        /// <summary>
        /// Nothing to release, since this behavior subscribes to no events.
        /// </summary>
        public void Dispose()
        {
            
        }
    }
}
