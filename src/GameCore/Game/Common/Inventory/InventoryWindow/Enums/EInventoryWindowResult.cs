/*
 * Names the two results an inventory window reports: opened and closed.
 */
namespace GameCore.Game.Common.Inventory.InventoryWindow.Enums
{
    public enum EInventoryWindowResult
    {
        OnOpen,
        OnClose
    }
}
