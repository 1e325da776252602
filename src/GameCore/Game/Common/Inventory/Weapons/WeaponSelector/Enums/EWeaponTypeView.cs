/*
 * Names two weapon view variants; Default is the enum's zero value.
 */
namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums
{
    public enum EWeaponTypeView
    {
        Default,
        Alternative
    }
}
