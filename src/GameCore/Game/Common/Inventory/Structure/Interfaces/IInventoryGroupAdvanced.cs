/*
 * Declares the shared item-event delegate and an indexed item group that reports changes through
 * events. Add, remove and quantity events carry the item and its index, and OnChangeOrder carries
 * two ints. Push and Remove return ints, and CheckAvailablePush tests an item before it is pushed.
 * Transpose swaps two slots by index or by item, and Sort reorders the group with a comparison
 * that returns an int.
 */
using System;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    /// <summary>
    /// This is the event signature that both group interfaces share: the affected item and its int
    /// index.
    /// </summary>
    public delegate void OnInvetoryItemDelegate<TInventoryItem>(TInventoryItem inventoryItem, int index) where TInventoryItem : IInventoryItem;
    public interface IInventoryGroupAdvanced<TInventoryItem> : IDisposable where TInventoryItem : IInventoryItem
    {
        event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;
        /// <summary>
        /// The two ints match the index pair that Transpose(int, int) accepts.
        /// </summary>
        event Action<int, int> OnChangeOrder;

        int ItemsCount { get; }
        int FreeCount { get; }

        int MaxItemsCount { get; }

        bool CheckAvailablePush(TInventoryItem item);

        int GetIndexByItem(TInventoryItem item);

        int Push(TInventoryItem item);
        int Remove(TInventoryItem item);
        void RemoveAll();

        TInventoryItem GetByName(string name);

        TInventoryItem GetItem(int index);

        IEnumerable<TInventoryItem> GetContainsItems();

        void SetInventoryItemByIndex(int index, TInventoryItem item);

        bool Transpose(int firstIndex, int secondIndex);

        bool Transpose(TInventoryItem first, TInventoryItem second);

        void OnChangeItemQuantity(TInventoryItem item);

        void Sort(Func<TInventoryItem, TInventoryItem, int> comparison);
    }
}
