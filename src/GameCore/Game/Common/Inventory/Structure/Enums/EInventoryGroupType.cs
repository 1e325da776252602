/*
 * Names the four inventory groups: backpack, weapons, armory and quick toolbar.
 */
namespace GameCore.Game.Common.Inventory.Structure.Enums
{
    public enum EInventoryGroupType
    {
        Backpack,
        Weapons,
        Armory,
        QuickToolbar
    }
}
