/*
 * Holds items in a fixed-size array where an empty slot is null. Each item keeps its slot until it
 * is removed or moved, and free slots can sit between occupied ones. Push fills the lowest empty
 * slot, Remove clears a slot without shifting the others, and Transpose and Sort reorder slots,
 * announcing each swap through OnChangeOrder. The add, remove and quantity events carry the slot
 * index, so listeners can use it to mirror the array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryGroupAdvanced<TInventoryItem> : IInventoryGroupAdvanced<TInventoryItem> where TInventoryItem : class, IInventoryItem
    {
        private TInventoryItem[] _containsItems;

        public InventoryGroupAdvanced(int maxItemsCount)
        {
            MaxItemsCount = maxItemsCount;
            _containsItems = new TInventoryItem[MaxItemsCount];
        }

        public event OnInvetoryItemDelegate<TInventoryItem> OnAddItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnRemoveItem;
        public event OnInvetoryItemDelegate<TInventoryItem> OnChangeQuantity;
        public event Action<int, int> OnChangeOrder;

        /// <summary>
        /// Counted by scanning the whole array on each read, which costs one pass over
        /// MaxItemsCount slots.
        /// </summary>
        public int ItemsCount => CounterItems();
        public int FreeCount => MaxItemsCount - ItemsCount;
        public int MaxItemsCount { get; private set; }

        /// <summary>
        /// Only checks whether an empty slot exists; the item argument is not consulted.
        /// </summary>
        public bool CheckAvailablePush(TInventoryItem item)
        {
            return Array.IndexOf(_containsItems, null) > -1;
        }

        /// <summary>
        /// Returns the filled slot index, or -1 when the item is null or every slot is taken. For
        /// example, with slots [A, null, B] the new item lands at 1.
        /// </summary>
        public int Push(TInventoryItem item)
        {
            if (item != null)
            {
                var index = Array.IndexOf(_containsItems, null);

                if (index > -1)
                {
                    _containsItems[index] = item;
                    OnAddItem?.Invoke(item, index);
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Disposes the item and leaves its slot null, so other items keep their indexes. Returns
        /// the cleared index, or -1 when the item is null or not in the array.
        /// </summary>
        public int Remove(TInventoryItem item)
        {
            if(item != null)
            {
                int index = Array.IndexOf(_containsItems, item);

                if (index > -1)
                {
                    item.Dispose();
                    _containsItems[index] = null;
                    OnRemoveItem?.Invoke(item, index);
                    return index;
                }
            }
            
            return -1;
        }

        public void RemoveAll()
        {                
            // Empty slots pass null to Remove, which returns -1 and does nothing. Each occupied
            // slot fires OnRemoveItem.
            foreach (TInventoryItem item in _containsItems)
            {
                Remove(item);
            }
            
            // Replacing the array afterwards leaves every slot empty at the same capacity.
            _containsItems = new TInventoryItem[MaxItemsCount];
        }

        /// <summary>
        /// There is no bounds check here, so an index outside 0 to MaxItemsCount - 1 throws from
        /// the array access.
        /// </summary>
        public TInventoryItem GetItem(int index)
        {
            return _containsItems[index];
        }

        public TInventoryItem GetByName(string name)
        {
            return Array.Find(_containsItems, x => x != null && x.Name == name);
        }

        public int GetIndexByItem(TInventoryItem item)
        {
            return Array.IndexOf(_containsItems, item);
        }

        public IEnumerable<TInventoryItem> GetContainsItems()
        {
            return _containsItems.Where(x => x != null);
        }

        /// <summary>
        /// Raises OnRemoveItem for the old occupant, without disposing it, and OnAddItem for the
        /// new one. Both fire before the slot is written, so handlers still see the old contents in
        /// the array.
        /// </summary>
        public void SetInventoryItemByIndex(int index, TInventoryItem item)
        {
            if (_containsItems[index] != null)
            {
                OnRemoveItem?.Invoke(_containsItems[index], index);
            }

            if (item != null)
            {
                OnAddItem?.Invoke(item, index);
            }
            
            _containsItems[index] = item;
        }

        /// <summary>
        /// An item not in the array yields -1, and the swap is refused. Passing null matches the
        /// first empty slot.
        /// </summary>
        public bool Transpose(TInventoryItem itemFirst, TInventoryItem itemSecond)
        {
            var indexFirst = GetIndexByItem(itemFirst);
            var indexSecond = GetIndexByItem(itemSecond);
            
            return Transpose(indexFirst, indexSecond);
        }

        public bool Transpose(int indexFirst, int indexSecond)
        {
            // Swapping two empty slots, or a slot with itself, still counts as success and fires
            // OnChangeOrder.
            if (indexFirst > -1 && indexSecond > -1 && indexFirst < MaxItemsCount && indexSecond < MaxItemsCount)
            {
                var container = _containsItems[indexFirst];

                _containsItems[indexFirst] = _containsItems[indexSecond];
                _containsItems[indexSecond] = container;
                
                OnChangeOrder?.Invoke(indexFirst, indexSecond);
                return true;
            }

            return false;
        }

        public void OnChangeItemQuantity(TInventoryItem item)
        {
            var index = Array.IndexOf(_containsItems, item);
            OnChangeQuantity?.Invoke(item, index);
        }
        
        public void Sort(Func<TInventoryItem, TInventoryItem, int> comparison)
        {
            // The first pass packs occupied slots to the front in their existing order. For
            // example, [A, null, B] swaps slots 2 and 1 to give [A, B, null].
            var containerCounter = 0;
            for (int i = 0; i < _containsItems.Length; i++)
            {
                if (_containsItems[i] != null)
                {
                    if (i != containerCounter) Transpose(i, containerCounter);
                    containerCounter++;
                }
            }

            // The second pass compares each slot with every later one and swaps whenever
            // comparison returns a positive value, so slot i ends up holding the smallest
            // remaining item. Every swap goes through Transpose and raises OnChangeOrder.
            for (int i = 0; i < _containsItems.Length; i++)
            {
                if(_containsItems[i] == null) continue;
                
                for (int j = i + 1; j < _containsItems.Length; j++)
                {
                    if (_containsItems[j] == null) continue;
                    
                    if (comparison.Invoke(_containsItems[i], _containsItems[j]) > 0)
                    {
                        Transpose(i, j);
                    }
                }
            }
        }

        private int CounterItems()
        {
            var counter = 0;

            for (int i = 0; i < _containsItems.Length; i++)
            {
                if (_containsItems[i] != null)
                {
                    counter++;
                }
            }

            return counter;
        }

        public void Dispose()
        {
            OnAddItem = null;
            OnRemoveItem = null;
            OnChangeQuantity = null;
            OnChangeOrder = null;
        }
    }
}
