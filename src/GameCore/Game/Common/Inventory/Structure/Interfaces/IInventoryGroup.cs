/*
 * Declares a basic item group whose add, remove and quantity events each pass the item and an int
 * index. Items are pushed and popped by value, read by name or index, and written by index. Size
 * is given by ItemsCount, FreeCount and MaxItemsCount.
 */
using System;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryGroup<TInventoryItem> : IDisposable where TInventoryItem : IInventoryItem
    {
        /// <summary>
        /// The delegate type is declared alongside IInventoryGroupAdvanced. Unlike that interface,
        /// this group has no OnChangeOrder, Transpose or Sort.
        /// </summary>
        event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;

        int ItemsCount { get; }
        int FreeCount { get; }

        int MaxItemsCount { get; }

        IEnumerable<TInventoryItem> GetContainsItems();
        TInventoryItem GetFirstItem(string name);
        TInventoryItem GetInventoryItemByIndex(int index);
        void SetInventoryItemByIndex(int index, TInventoryItem item);

        void PushItem(TInventoryItem item);
        void PopItem(TInventoryItem item);

        void RemoveAll();

        void ChangeItemQuantity(TInventoryItem item);
    }
}
