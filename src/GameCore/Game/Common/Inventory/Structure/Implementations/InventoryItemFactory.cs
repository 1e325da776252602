/*
 * Routes item creation to four category factories, working either from a key or from saved item
 * data. The data overloads first create the default item for the saved name, then shift its
 * quantity to the saved value. Restored items therefore take everything except quantity from the
 * category factory's defaults.
 */
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryItemFactory : IInventoryItemFactory
    {
        private readonly IWeaponFactory _weaponFactory;
        private readonly IAmmoFactory _ammoFactory;
        private readonly IAidKitsFactory _aidKitsFactory;
        private readonly IArmorFactory _armorFactory;
        
        public InventoryItemFactory(IWeaponFactory weaponFactory, IAmmoFactory ammoFactory, 
            IAidKitsFactory aidKitsFactory, IArmorFactory armorFactory)
        {
            _weaponFactory = weaponFactory;
            _ammoFactory = ammoFactory;
            _aidKitsFactory = aidKitsFactory;
            _armorFactory = armorFactory;
        }

        /// <summary>
        /// Only weapons receive the owner; the other key overloads accept it but do not pass it on.
        /// </summary>
        public IWeapon CreateWeapon(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, string key)
        {
            return _weaponFactory.CreateWeapon(key, owner);
        }

        public IAidKit CreateAidKit(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, string key)
        {
            return _aidKitsFactory.CreateAidKit(key);
        }

        public IAmmo CreateAmmo(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, string key)
        {
            return _ammoFactory.CreateAmmo(key);
        }

        public IArmor CreateArmor(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, string key)
        {
            return _armorFactory.CreateArmor(key);
        }

        public IWeapon CreateWeapon(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, IInventoryItemData inventoryItemData)
        {
            var weapon = CreateWeapon(owner, inventoryItemData.Name);
            // Adds the difference between the saved quantity and the new item's Quantity. For
            // example, a default of 30 and a saved 12 gives ChangeQuantity(-18), leaving 12.
            weapon.Data.ChangeQuantity(inventoryItemData.Quantity - weapon.Quantity);
            return weapon;
        }

        public IAmmo CreateAmmo(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, IInventoryItemData inventoryItemData)
        {
            var ammo = CreateAmmo(owner, inventoryItemData.Name);
            ammo.Data.ChangeQuantity(inventoryItemData.Quantity - ammo.Quantity);
            return ammo;
        }

        public IArmor CreateArmor(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, IInventoryItemData inventoryItemData)
        {
            var armor = CreateArmor(owner, inventoryItemData.Name);
            armor.Data.ChangeQuantity(inventoryItemData.Quantity - armor.Quantity);
            return armor;
        }
        
        public IAidKit CreateAidKit(GameCore.Game.Common.Characters.Interfaces.ICharacter owner, IInventoryItemData inventoryItemData)
        {
            var aidKit = CreateAidKit(owner, inventoryItemData.Name);
            aidKit.Data.ChangeQuantity(inventoryItemData.Quantity - aidKit.Quantity);
            return aidKit;
        }
    }
}
