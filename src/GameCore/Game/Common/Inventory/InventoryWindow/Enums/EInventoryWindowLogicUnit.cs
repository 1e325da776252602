/*
 * Lists the inventory window operations. There is a view setup unit, one unit per group view, and
 * two show and hide pairs, one plain and one marked FromView.
 */
namespace GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    public enum EInventoryWindowLogicUnit
    {
        InitializeView,
        SetInventoryButtonState,
        SetBackpackGroupView,
        SetWeaponGroupView,
        SetArmorGroupView,
        SetAidKitsGroupView,

        Show,
        Hide,

        ShowInventoryFromView,
        HideInventoryFromView,
    }
}
