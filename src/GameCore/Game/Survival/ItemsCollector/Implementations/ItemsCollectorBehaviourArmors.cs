/*
 * Decides which armor items to pick up from a list of item data, using Quantity as the measure of
 * how good an armor is. Armors fill free slots best first, and further ones are taken only while
 * they beat the weakest armor held. GetWorseArmorInInventory names the held armor to give up for
 * an incoming item.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Survival.ItemsCollector.Interfaces;

namespace GameCore.Game.Survival.ItemsCollector.Implementations
{
    public class ItemsCollectorBehaviourArmors : IItemsCollectorBehaviour
    {
        private readonly IInventoryGroupAdvanced<IArmor> _armorGroup;

        public ItemsCollectorBehaviourArmors(IInventoryGroupAdvanced<IArmor> armorGroup)
        {
            _armorGroup = armorGroup;
        }

        public IEnumerable<IInventoryItemData> FindItemsToTake(IList<IInventoryItemData> allItemsData)
        {
            var armors = allItemsData
                .Where(i => i.ItemType == EInventoryItemType.Armor)
                .OrderByDescending(i => i.Quantity)
                .ToList();

            var freeSlotsCount = _armorGroup.FreeCount;
            var result = armors.Take(freeSlotsCount).ToList();

            var replaceableQualities = _armorGroup.GetContainsItems()
                .Where(a => a != null)
                .Select(a => a.Data.Quantity)
                .OrderBy(q => q)
                .ToList();

            // Each extra armor must strictly beat the lowest held Quantity not yet matched. E.g.
            // with 1 free slot, items 50, 40 and 20, and held 30 and 10, the method takes 50 and
            // 40, then stops at 20.
            foreach (var armor in armors.Skip(freeSlotsCount))
            {
                if (replaceableQualities.Count == 0 || armor.Quantity <= replaceableQualities[0])
                {
                    break;
                }

                replaceableQualities.RemoveAt(0);
                result.Add(armor);
            }

            return result;
        }

        public IArmor GetWorseArmorInInventory(IInventoryItemData itemToTake)
        {
            var worseArmor = _armorGroup.GetContainsItems()
                .Where(a => a != null)
                .OrderBy(a => a.Data.Quantity)
                .FirstOrDefault();

            // A tie keeps the held armor, so null is returned.
            if (worseArmor == null || worseArmor.Data.Quantity >= itemToTake.Quantity)
            {
                return null;
            }

            return worseArmor;
        }
    }
}
