/*
 * Null-object aim behavior for weapons that cannot aim. Every method does nothing, AimState is
 * always false, and OnChangeAimState is never raised, so callers can treat such a weapon like any
 * other aim behavior without special cases.
 */
using System;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Aim
{
    public class NothingWeaponAimBehavior : IWeaponAimBehavior
    {
        public event Action<bool> OnChangeAimState;
        public bool AimState => false;

        public NothingWeaponAimBehavior()
        {
            
        }

        public void SetWeapon(IWeapon weapon)
        {
            
        }

        public void SetAvatarCameraController(IAvatarCameraController avatarCameraController)
        {
            
        }

        public void StartAim()
        {
            
        }

        public void StopAim()
        {
            
        }


        public void Dispose()
        {
          
        }
    }
}
