/*
 * Creates an ammo item from its key. The definition comes from the provider, and its name, icon
 * and quantity become inventory item data typed as Ammo; both are handed to the new Ammo item.
 */
using GameCore.Game.Common.Inventory.Ammo.Data;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using IAmmo = GameCore.Game.Common.Inventory.Ammo.Interfaces.IAmmo;
using IAmmoFactory = GameCore.Game.Common.Inventory.Ammo.Interfaces.IAmmoFactory;

namespace GameCore.Game.Common.Inventory.Ammo.Controllers
{
    public class AmmoFactory : IAmmoFactory
    {
        private readonly IAmmoDataProvider _ammoDataProvider;
        
        public AmmoFactory(IAmmoDataProvider ammoDataProvider)
        {
            _ammoDataProvider = ammoDataProvider;
        }
        
        public IAmmo CreateAmmo(string key)
        {
            // Throws if data is not loaded or the key is unknown.
            var data = _ammoDataProvider.GetAmmoData(key);
            var inventoryData = CreateInventoryData(data);
            
            return new Ammo(data, inventoryData);
        }

        private IInventoryItemData CreateInventoryData(AmmoData data)
        {
            // The inventory type is fixed to Ammo here; the definition's own Type field is not
            // consulted.
            const EInventoryItemType type = EInventoryItemType.Ammo;
            return new InventoryItemData(data.Name, data.Icon, type, data.Quantity);
        }
    }
}
