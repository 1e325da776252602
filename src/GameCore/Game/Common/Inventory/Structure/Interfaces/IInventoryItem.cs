/*
 * Declares the base inventory item, which carries its data, type, name and quantity. An item can
 * also hold other items through PushItem, PopItem and GetContainedItems.
 */
using System;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryItem : IDisposable
    {
        IInventoryItemData Data { get; }

        Enums.EInventoryItemType ItemType { get; }

        string Name { get; }

        int Quantity { get; }

        IEnumerable<IInventoryItem> GetContainedItems();

        void PushItem(IInventoryItem item);
        void PopItem(IInventoryItem item);
    }
}
