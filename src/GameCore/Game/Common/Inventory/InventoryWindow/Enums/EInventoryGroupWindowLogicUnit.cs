/*
 * Lists the generic item-group window operations, including item count updates, transposition and
 * drag reset.
 */
namespace GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    public enum EInventoryGroupWindowLogicUnit
    {
        InitializeView,
        RemoveItemFromView,
        SetItem,
        SetItemCount,
        Transpose,
        ResetDragState
    }
}
