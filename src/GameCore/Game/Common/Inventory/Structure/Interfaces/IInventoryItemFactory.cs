/*
 * Declares a factory for the four item kinds, each created for an owning ICharacter. Every kind
 * has two overloads: one takes a string key, and the other takes an IInventoryItemData.
 */
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryItemFactory
    {
        IWeapon CreateWeapon(ICharacter owner, string key);
        IAmmo CreateAmmo(ICharacter owner, string key);
        IArmor CreateArmor(ICharacter owner, string key);
        IAidKit CreateAidKit(ICharacter owner, string key);

        /// <summary>
        /// These overloads take the same IInventoryItemData type that
        /// IInventory.GetAllIInventoryItemData and the take-backpack callback hand out.
        /// </summary>
        IWeapon CreateWeapon(ICharacter owner, IInventoryItemData inventoryItemData);
        IAmmo CreateAmmo(ICharacter owner, IInventoryItemData inventoryItemData);
        IArmor CreateArmor(ICharacter owner, IInventoryItemData inventoryItemData);
        IAidKit CreateAidKit(ICharacter owner, IInventoryItemData inventoryItemData);
    }
}
