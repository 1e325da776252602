/*
 * Strategy contract that picks, from a list of inventory item data, the items to take and returns
 * them as an enumerable.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Survival.ItemsCollector.Interfaces
{
    public interface IItemsCollectorBehaviour
    {
        IEnumerable<IInventoryItemData> FindItemsToTake(
            IList<IInventoryItemData> allItemsData);
    }
}
