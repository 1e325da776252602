/*
 * Declares the weapon animator: shot, jump and reload actions, aiming and active state, trigger
 * reset and rebind, each also named by an EWeaponAnimatorLogicUnit member.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeaponAnimatorController : ILogic<EWeaponAnimatorLogicUnit>
    {
        void Shot();
        void Jump();

        void Reload();

        void SetAimingState(bool state);

        void ResetTriggers();

        void Rebind();

        void SetActive(bool state);
    }
}
