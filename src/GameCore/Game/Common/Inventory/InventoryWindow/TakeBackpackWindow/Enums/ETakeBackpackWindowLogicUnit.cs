/*
 * Lists the take-backpack window operations: show, hide, attaching an object, resizing the
 * viewport, and the take and close presses.
 */
namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums
{
    public enum ETakeBackpackWindowLogicUnit
    {
        Show,
        Hide,

        AttachObject,
        UpdateViewportSize,

        TakeButtonPress,
        CloseButtonPress,
    }
}
