/*
 * Pairs a slot index with that slot's item, forming the payload the group logics send to their
 * views for item and count updates.
 */
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Datas
{
    public class InventoryGroupElementData<TInventoryItem> where TInventoryItem : IInventoryItem
    {
        public InventoryGroupElementData(int index, TInventoryItem item)
        {
            Index = index;
            Item = item;
        }

        public int Index { get; set; }
        public TInventoryItem Item { get; set; }
    }
}
