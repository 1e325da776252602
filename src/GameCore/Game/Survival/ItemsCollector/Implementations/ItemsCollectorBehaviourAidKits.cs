/*
 * Chooses which aid kit items to take from a list of item data, limited by how many free slots the
 * aid kit inventory group has.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Survival.ItemsCollector.Interfaces;

namespace GameCore.Game.Survival.ItemsCollector.Implementations
{
    public class ItemsCollectorBehaviourAidKits : IItemsCollectorBehaviour
    {
        private readonly IInventoryGroupAdvanced<IAidKit> _aidKitsGroup;

        public ItemsCollectorBehaviourAidKits(IInventoryGroupAdvanced<IAidKit> aidKitsGroup)
        {
            _aidKitsGroup = aidKitsGroup;
        }

        public IEnumerable<IInventoryItemData> FindItemsToTake(IList<IInventoryItemData> allItemsData)
        {
            // This count is read when the method is called, so the limit does not follow later
            // changes to the group.
            var freeSlotsCount = _aidKitsGroup.FreeCount;

            // The query runs only when enumerated and keeps list order. For example, with 5 aid
            // kits and 2 free slots it yields the first 2. A zero free count yields nothing.
            return allItemsData
                .Where(i => i.ItemType == EInventoryItemType.AidKit)
                .Take(freeSlotsCount);
        }
    }
}
