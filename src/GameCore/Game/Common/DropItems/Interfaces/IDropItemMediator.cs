/*
 * Keeps a registry of drop items. Items can be registered and unregistered, inventory item data
 * can be added to or removed from an item, and items can be counted overall or by type, looked up
 * by position, or listed. It also exposes an items-created event with a method that raises it,
 * events for inner-item changes, and a call that destroys all items.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Interfaces
{
	public interface IDropItemMediator : IDisposable
	{
		void Register(IDropItem dropItem);
		void UnRegister(IDropItem dropItem);
		void AddInnerItem(IDropItem dropItem, IInventoryItemData itemData);
		void RemoveInnerItem(IDropItem dropItem, IInventoryItemData itemData);
		int Count { get; }
		int GetCountByType(EDropItemType dropItemType);
		IDropItem GetDropItemByPosition(Vector3 position);
		IEnumerable<IDropItem> GetDropItems();

		void RaiseOnItemsCreated();
		void DestroyAll();

		event Action OnItemsCreated;
		event Action<IDropItem, IInventoryItemData> OnAddInnerItem;
		event Action<IDropItem, IInventoryItemData> OnRemoveInnerItem;
	}
}
