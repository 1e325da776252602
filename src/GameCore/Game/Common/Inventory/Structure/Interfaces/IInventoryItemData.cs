/*
 * Declares an item's data: a quantity changed by an int amount, a name, an icon sprite, an item
 * type and a string form produced by Serialize.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryItemData
    {
        int Quantity { get; }
        string Name { get; }

        Sprite Icon { get; }

        Enums.EInventoryItemType ItemType { get; }

        void ChangeQuantity(int amount);

        string Serialize();
    }
}
