/*
 * Base class for inventory items. It wraps an item data object and can hold a list of nested
 * items. ItemType, Name and Quantity read through to Data on every access, so they always reflect
 * the current data.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public abstract class AbstractInventoryItem : IInventoryItem
    {
        public IInventoryItemData Data { get; }
        public EInventoryItemType ItemType => Data.ItemType;
        public string Name => Data.Name;
        public int Quantity => Data.Quantity;
        
        /// <summary>
        /// Starts empty for each item. Because it is a list, the same item can be pushed more than
        /// once.
        /// </summary>
        protected readonly IList<IInventoryItem> _containItems;
       
        protected AbstractInventoryItem(IInventoryItemData inventoryItemData)
        {
            Data = inventoryItemData;
            _containItems = new List<IInventoryItem>();
        }

        /// <summary>
        /// Returns the live list rather than a copy. Pushes and pops show up in it, and changing it
        /// while enumerating makes the list enumerator throw.
        /// </summary>
        public IEnumerable<IInventoryItem> GetContainedItems()
        {
            return _containItems;
        }

        public virtual void PushItem(IInventoryItem item)
        {
            _containItems.Add(item);
        }

        /// <summary>
        /// Removes the first matching entry. An item that is not in the list throws
        /// ArgumentException naming its name and type.
        /// </summary>
        public virtual void PopItem(IInventoryItem item)
        {
            if (_containItems.Contains(item))
            {
                _containItems.Remove(item);
            }
            else
            {
                throw new ArgumentException($"Error. Item name: {item.Data.Name}, type: {item.Data.ItemType}, not contains");
            }
        }

        public virtual void Dispose()
        {
        }
    }
}
