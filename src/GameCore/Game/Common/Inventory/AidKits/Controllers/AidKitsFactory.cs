/*
 * Builds an aid-kit inventory item from its key. The definition comes from the data provider; its
 * name, icon and quantity become generic inventory item data typed as AidKit, which is wrapped in
 * an AidKit together with the full definition.
 */
using GameCore.Game.Common.Inventory.AidKits.Data;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.AidKits.Controllers
{
    public class AidKitsFactory : IAidKitsFactory
    {
        private readonly IAidKitsDataProvider _aidKitsDataProvider;
        
        public AidKitsFactory(IAidKitsDataProvider aidKitsDataProvider)
        {
            _aidKitsDataProvider = aidKitsDataProvider;
        }
        
        public IAidKit CreateAidKit(string key)
        {
            // Throws if data is not loaded or the key is unknown, so no kit is built from missing
            // data.
            var data = _aidKitsDataProvider.GetAidKitData(key);
            var inventoryItemData = new InventoryItemData(data.Name, data.Icon, EInventoryItemType.AidKit, data.Quantity);

            return new AidKit(inventoryItemData, data);
        }
    }
}
