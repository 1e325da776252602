/*
 * Armor inventory item: the shared base item built from generic inventory data, plus the armor
 * definition, which is fixed at construction and exposed read-only as ArmorData.
 */
using GameCore.Game.Common.Inventory.Armor.Data;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using IArmor = GameCore.Game.Common.Inventory.Armor.Interfaces.IArmor;

namespace GameCore.Game.Common.Inventory.Armor.Controllers
{
    public class Armor : AbstractInventoryItem, IArmor
    {
        public Armor(IInventoryItemData inventoryItemData, ArmorData armorData)
            :base(inventoryItemData)
        {
            ArmorData = armorData;
        }

        public ArmorData ArmorData { get; }
    }
}
