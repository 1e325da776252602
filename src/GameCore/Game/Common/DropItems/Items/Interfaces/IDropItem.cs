/*
 * Describes a drop item: its type, position, value string and count, the inventory item data it
 * holds, and events for change and destruction. Build receives the mediator and sync manager the
 * item works with. A character can take one inner item, inner items can be added or removed, and
 * the item can be destroyed either with or without sync.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Items.Interfaces
{
	public interface IDropItem : ILogic<EDropItemLogicUnit>, IDisposable
	{
		
		/// <summary>
		/// Passes the changed item itself, so one handler can serve several items.
		/// </summary>
		event Action<IDropItem> OnItemChange;
		
		event Action OnItemDestroy;

		EDropItemType ItemType { get; }
		
		Vector3 Position { get; }
		
		string Value { get; }
		
		int Count { get; }

		void SetPosition(Vector3 position);
		
		void SetIcon(Sprite icon);

		void Build(IDropItemMediator dropItemMediator, IDropItemSyncManager dropItemSyncManager);

		IEnumerable<IInventoryItemData> GetItems();

		void Take(ICharacter character, IInventoryItemData inventoryItemData);
		
		void AddInnerItem(IInventoryItemData inventoryItemData);
		
		void RemoveInnerItem(IInventoryItemData inventoryItemData);

		void Destroy();

		void DestroyWithoutSync();
	}
}
