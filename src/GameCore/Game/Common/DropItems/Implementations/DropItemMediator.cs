/*
 * Keeps the registry of live drop items and relays changes to their contents as events. Items
 * register themselves in Build and unregister when destroyed. The sync manager listens to the
 * inner-item events to forward changes to other clients, and finds the local copy of an item by
 * position when remote events arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Implementations
{
    public class DropItemMediator : IDropItemMediator
    {
        private const float PositionTolerance = 0.1f;

        /// <summary>
        /// Kept free of duplicates by Register.
        /// </summary>
        private readonly List<IDropItem> _dropItems = new List<IDropItem>();

        public event Action OnItemsCreated;
        public event Action<IDropItem, IInventoryItemData> OnAddInnerItem;
        public event Action<IDropItem, IInventoryItemData> OnRemoveInnerItem;

        public int Count => _dropItems.Count;

        public void Register(IDropItem dropItem)
        {
            if (!_dropItems.Contains(dropItem))
                _dropItems.Add(dropItem);
        }

        public void UnRegister(IDropItem dropItem)
        {
            _dropItems.Remove(dropItem);
        }

        public void AddInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            OnAddInnerItem?.Invoke(dropItem, itemData);
        }

        public void RemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData)
        {
            OnRemoveInnerItem?.Invoke(dropItem, itemData);
        }

        public int GetCountByType(EDropItemType dropItemType)
        {
            return _dropItems.Count(d => d.ItemType == dropItemType);
        }

        public IDropItem GetDropItemByPosition(Vector3 position)
        {
            // Only items within 0.1 units are matched and the nearest one wins; squared distances
            // are compared, so an item 0.05 away (0.0025 ≤ 0.01) is found and one 0.2 away (0.04)
            // is not.
            return _dropItems
                .Where(d => (d.Position - position).sqrMagnitude <= PositionTolerance * PositionTolerance)
                .OrderBy(d => (d.Position - position).sqrMagnitude)
                .FirstOrDefault();
        }

        public IEnumerable<IDropItem> GetDropItems()
        {
            // Returns the list itself, not a copy, so destroying items while enumerating it would
            // change it mid-iteration.
            return _dropItems;
        }

        public void RaiseOnItemsCreated()
        {
            OnItemsCreated?.Invoke();
        }

        public void DestroyAll()
        {
            // Iterates over a copy because DestroyWithoutSync calls UnRegister, which removes the
            // item from this list.
            foreach (var dropItem in _dropItems.ToList())
                dropItem.DestroyWithoutSync();
            _dropItems.Clear();
        }

        public void Dispose()
        {
            _dropItems.Clear();
            // Clears listeners and the registry without destroying any item views.
            OnItemsCreated = null;
            OnAddInnerItem = null;
            OnRemoveInnerItem = null;
        }
    }
}
