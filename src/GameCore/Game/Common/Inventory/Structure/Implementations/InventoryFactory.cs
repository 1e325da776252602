/*
 * Builds an empty inventory with fixed capacities: eight ammo slots, two slots each for armor and
 * aid kits, and a weapon group sized by three limits of two.
 */
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryFactory : IInventoryFactory
    {
        private const int MaxAmmoItemsCount = 8;
        private const int MaxWeaponsItemsEquipCount = 2;
        private const int MaxWeaponsItemsLargeCount = 2;
        private const int MaxWeaponsItemsPistolCount = 2;
        private const int MaxAidKitsItemsCount = 2;
        private const int MaxArmoryItemsCount = 2;
        
        public IInventory CreateEmptyInventory()
        {
            // Arguments go in the order equip, pistol, large, which differs from the order in
            // which the constants are declared above.
            var weapons = new InventoryWeaponGroup(MaxWeaponsItemsEquipCount, MaxWeaponsItemsPistolCount, MaxWeaponsItemsLargeCount);
            var ammos = new InventoryGroupAdvanced<Ammo.Interfaces.IAmmo>(MaxAmmoItemsCount);
            var armory = new InventoryGroupAdvanced<Armor.Interfaces.IArmor>(MaxArmoryItemsCount);
            var aidkits = new InventoryGroupAdvanced<AidKits.Interfaces.IAidKit>(MaxAidKitsItemsCount);
            
            // Aid kits are passed before armor to match the parameter order of the Inventory
            // constructor.
            return new Structure.Implementations.Inventory(weapons, ammos, aidkits, armory);
        }
    }
}
