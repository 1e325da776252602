/*
 * Lists the weapon-group window operations, including slot transposition, weapon text updates and
 * drag reset.
 */
namespace GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    public enum EInventoryGroupWeaponWindowLogicUnit
    {
        InitializeView,
        SetWeapon,
        RemoveWeaponFromView,
        Transpose,
        UpdateWeaponsText,
        ResetDragState
    }
}
