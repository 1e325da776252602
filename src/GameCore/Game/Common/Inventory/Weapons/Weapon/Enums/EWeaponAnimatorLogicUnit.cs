/*
 * Lists the weapon animator operations, which match the seven IWeaponAnimatorController calls one
 * to one.
 */
namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Enums
{
    public enum EWeaponAnimatorLogicUnit
    {
        Jump,
        Reload,
        Shot,
        SetAiming,
        ResetTriggers,
        Rebind,

        SetActive
    }
}
