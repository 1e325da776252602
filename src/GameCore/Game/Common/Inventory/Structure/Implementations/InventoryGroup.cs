/*
 * Keeps a growable list of items and raises events when an item is added, removed or changes
 * quantity. Each event carries the item and its list position. Removing an item shifts later items
 * down, so positions reported by earlier events can go stale. MaxItemsCount feeds FreeCount and
 * the index check in GetInventoryItemByIndex, but PushItem does not enforce it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryGroup<TInventoryItem> : IInventoryGroup<TInventoryItem> where TInventoryItem: class, IInventoryItem
    {
        private readonly IList<TInventoryItem> _containsItems;

        public event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;
        public int ItemsCount => _containsItems.Count;
        public int FreeCount => MaxItemsCount - ItemsCount;
        public int MaxItemsCount { get; private set; }

        public InventoryGroup(int maxItemsCount)
        {
            _containsItems = new List<TInventoryItem>();
            MaxItemsCount = maxItemsCount;
        }

        public IEnumerable<TInventoryItem> GetContainsItems()
        {
            return _containsItems;
        }

        public TInventoryItem GetFirstItem(string name)
        {
            return _containsItems.FirstOrDefault(i => i.Name == name);
        }

        /// <summary>
        /// An index at or past MaxItemsCount throws, while an index below the cap but past the
        /// current count returns null. For example, with a cap of 4 and 2 items, index 3 gives null
        /// and index 4 throws.
        /// </summary>
        public TInventoryItem GetInventoryItemByIndex(int index)
        {
            if (index < MaxItemsCount)
            {
                return index < _containsItems.Count ? _containsItems[index] : null;
            }
            throw new Exception("The index exceeds the maximum number of items");
        }

        /// <summary>
        /// Only an occupied position is overwritten. An index at or past the count is ignored
        /// silently, and no event is raised either way.
        /// </summary>
        public void SetInventoryItemByIndex(int index, TInventoryItem item)
        {
            if (index < _containsItems.Count)
            {
                _containsItems[index] = item;
            }
        }

        public void PushItem(TInventoryItem item)
        {
            if (item == null) return;
            
            _containsItems.Add(item);
            // The reported index comes from IndexOf, which finds the first match. Pushing the same
            // item twice therefore reports the earlier position both times.
            OnAddItem?.Invoke(item, _containsItems.IndexOf(item));
        }

        public void PopItem(TInventoryItem item)
        {
            if(item == null) return;
            
            // The item is disposed before it leaves the list, so OnRemoveItem handlers receive an
            // item that is already disposed.
            item.Dispose();
            var index = _containsItems.IndexOf(item);
            _containsItems.Remove(item);
            OnRemoveItem?.Invoke(item, index);
        }

        public void RemoveAll()
        {
            // The list is copied first because PopItem removes from _containsItems while the loop
            // runs over it.
            var container = _containsItems.ToArray();

            foreach (var item in container)
            {
                PopItem(item);
            }
        }

        public void ChangeItemQuantity(TInventoryItem item)
        {
            var index = _containsItems.IndexOf(item);
            OnChangeQuantity?.Invoke(item, index);
        }

        public void Dispose()
        {
            OnAddItem = null;
            OnRemoveItem = null;
        }
    }
}
