/*
 * Ammo inventory item: the shared base item built from generic inventory data, plus the ammo
 * definition it was created from, exposed as AmmoData.
 */
using GameCore.Game.Common.Inventory.Ammo.Data;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.Ammo.Controllers
{
    public class Ammo : AbstractInventoryItem, IAmmo
    {
        public Ammo(AmmoData data, IInventoryItemData inventoryItemData) : base(inventoryItemData)
        {
            AmmoData = data;
        }

        public AmmoData AmmoData { get; set; }
    }
}
