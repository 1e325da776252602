/*
 * Declares disposable aiming for one weapon. SetWeapon and SetAvatarCameraController supply what
 * it works with. StartAim and StopAim change aiming, which is read through AimState and reported
 * as a bool by OnChangeAimState.
 */
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces
{
    public interface IWeaponAimBehavior : IDisposable
    {
        event Action<bool> OnChangeAimState;

        bool AimState { get; }

        void SetWeapon(IWeapon weapon);

        void SetAvatarCameraController(IAvatarCameraController avatarCameraController);

        void StartAim();

        void StopAim();
    }
}
