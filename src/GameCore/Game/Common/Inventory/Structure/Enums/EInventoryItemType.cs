/*
 * Names the four item kinds, one per creation method pair in IInventoryItemFactory.
 */
namespace GameCore.Game.Common.Inventory.Structure.Enums
{
    public enum EInventoryItemType
    {
        Weapon,
        Ammo,
        AidKit,
        Armor
    }
}
