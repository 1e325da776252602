/*
 * Lists the four backpack item view states, which combine selection with being disabled.
 */
namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums
{
    public enum EInventoryGroupBackpackItemState
    {
        Normal,
        Selected,
        Disabled,
        DisabledSelected
    }
}
