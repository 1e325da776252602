/*
 * Lists the weapon selector operations: view setup, adding and removing weapons, bullet count and
 * magazine fullness display, selection from code or from the view, and the default weapon button.
 */
namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums
{
    public enum EWeaponSelectorLogicUnit
    {
        InitializeView,
        AddWeapon,
        RemoveWeapon,
        SetCurrentWeaponBulletCount,
        SetWeaponBulletStrings,
        SetWeaponsMagazineFullnessValues,
        SelectWeapon,
        SelectWeaponFromView,
        SetDefaultWeaponSelectState,
        DefaultWeaponButtonPress
    }
}
