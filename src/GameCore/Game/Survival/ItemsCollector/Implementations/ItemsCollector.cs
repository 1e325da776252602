/*
 * Picks up selected items from drop items near the local player automatically, one at a time on a
 * timer. CollectItemsInArea gathers every item from the given drops and asks the armor, aid-kit
 * and weapon/ammo behaviours which ones to take. It marks those items in the take-backpack window
 * and starts a 0.3 s delay. CustomUpdate then tries one queued item every 0.2 s. Initialize must
 * run before CollectItemsInArea, because the behaviours it creates are used there. When armor
 * slots are full, a worse worn armor is dropped before the new one is taken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Armor;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Survival.ItemsCollector.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.ItemsCollector.Implementations
{
	public class ItemsCollector : IItemsCollector, IUpdatable
	{
		/// <summary>
		/// Height added above the free spot where a thrown armor's new drop item is spawned.
		/// </summary>
		public const float DropItemYOffset = 1.15f;

		private const float TimerBetweenItemsMaxValue = 0.2f;

		private const float TimerBeforeItemsMaxValue = 0.3f;

		private readonly IWeaponDataProvider _weaponDataProvider;
		
		private readonly ITakeBackpackWindowController _takeBackpackWindowController;

		private readonly IDropItemMediator _dropItemMediator;
		
		private readonly IDropItemSpawner _dropItemSpawner;

		private readonly IDropItemSyncManager _dropItemSyncManager;

		private readonly IAnalyticsEvents _analytics;

		private readonly IList<IInventoryItemData> _allItemsData;

		private readonly List<IInventoryItemData> _itemsToTake;
		
		private IPlayer _localPlayer;
		
		private ItemsCollectorBehaviourArmors _armorsCollector;

		private ItemsCollectorBehaviourAidKits _aidKitsCollector;

		private ItemsCollectorBehaviourWeaponsAndAmmo _weaponsAndAmmoCollector;

		private float? _timerBefore;

		private float? _timerBetween;

		private int _itemsToTakeCounter;

		public ItemsCollector(IWeaponDataProvider weaponDataProvider, 
			ITakeBackpackWindowController takeBackpackWindowController, 
			IDropItemMediator dropItemMediator,
			IDropItemSpawner dropItemSpawner,
			IDropItemSyncManager dropItemSyncManager,
			IAnalyticsEvents analytics)
		{
			_weaponDataProvider = weaponDataProvider;
			_takeBackpackWindowController = takeBackpackWindowController;
			_dropItemMediator = dropItemMediator;
			_dropItemSpawner = dropItemSpawner;
			_dropItemSyncManager = dropItemSyncManager;
			_analytics = analytics;

			_allItemsData = new List<IInventoryItemData>();
			_itemsToTake = new List<IInventoryItemData>();
		}

		public void Initialize(IPlayer localPlayer)
		{
			_localPlayer = localPlayer;

			_armorsCollector = new ItemsCollectorBehaviourArmors(_localPlayer.Inventory.Armor);
			_aidKitsCollector = new ItemsCollectorBehaviourAidKits(_localPlayer.Inventory.AidKits);
			_weaponsAndAmmoCollector = new ItemsCollectorBehaviourWeaponsAndAmmo(_localPlayer.Inventory.Weapons, _localPlayer.Inventory.Ammos, _weaponDataProvider);
		}

		public void CollectItemsInArea(IEnumerable<IDropItem> dropItemsInArea)
		{
			// Each call replaces the previous pool and queue rather than adding to them.
			_allItemsData.Clear();
			_itemsToTake.Clear();
			
			foreach (IDropItem dropItem in dropItemsInArea)
			{
				foreach (IInventoryItemData itemData in dropItem.GetItems())
				{
					_allItemsData.Add(itemData);
				}
			}

			// The order of these calls fixes the take order: armor first, then aid kits, then
			// weapons and ammo.
			_itemsToTake.AddRange(_armorsCollector.FindItemsToTake(_allItemsData));
			_itemsToTake.AddRange(_aidKitsCollector.FindItemsToTake(_allItemsData));
			_itemsToTake.AddRange(_weaponsAndAmmoCollector.FindItemsToTake(_allItemsData));

			foreach (IInventoryItemData itemData in _itemsToTake)
			{
				_takeBackpackWindowController.SetItemViewState(itemData, EInventoryGroupBackpackItemState.DisabledSelected);
			}
			_takeBackpackWindowController.UpdateItemViewsStates();
			_timerBefore = TimerBeforeItemsMaxValue;
		}
		
		private void TryTakeItem(IInventoryItemData itemToTake)
		{
			// Если окно поднятия закрыли, то перестаём поднимать вещи сразу.
			if (_takeBackpackWindowController.IsOpen)
			{
				// With every armor slot full, a swap happens only if the behaviour reports a worse
				// worn armor. Otherwise the item is shown as Disabled and stays in the window.
				if (itemToTake.ItemType == EInventoryItemType.Armor 
				    && _localPlayer.Inventory.Armor.FreeCount == 0)
				{
					IArmor worseArmorInInventory = _armorsCollector.GetWorseArmorInInventory(itemToTake);
					if (worseArmorInInventory != null)
					{
						ThrowArmor(worseArmorInInventory);
						TakeItem(itemToTake);
					}
					else
					{
						_takeBackpackWindowController.SetItemViewState(itemToTake, EInventoryGroupBackpackItemState.Disabled);
					}
				}
				else
				{
					TakeItem(itemToTake);
				}
			}
		}

		private void TakeItem(IInventoryItemData itemToTake)
		{
			// The item leaves the candidate pool and the window, then is handed to the avatar
			// hitting controller. Analytics counts one looted item.
			_allItemsData.Remove(itemToTake);
			_takeBackpackWindowController.Remove(itemToTake);
			_localPlayer.AvatarHittingController.TakeItem(itemToTake);
			_analytics.AnalyticsBattleFinishController.AddLootTake(1);
		}

		private void ThrowArmor(IArmor armorToThrow)
		{
			int countOfDropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
			// If a drop item is already in the area, the armor goes into the first one, both
			// locally and through the mediator. If none is there, a new drop is spawned at a free
			// spot.
			if (countOfDropItemsInArea != 0)
			{
				IDropItem dropItem = _localPlayer.AvatarHittingController.DropItemsInArea.FirstOrDefault();
				dropItem.AddInnerItem(armorToThrow.Data);
				_dropItemMediator.AddInnerItem(dropItem, armorToThrow.Data);
			}
			else
			{
				Vector3 positionInFreeArea = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();
				Vector3 positionOfCreate = new Vector3(positionInFreeArea.x, positionInFreeArea.y + DropItemYOffset, positionInFreeArea.z);
				CreateDropItem(new List<IInventoryItemData> { armorToThrow.Data }, positionOfCreate);
			}
			// The thrown armor is added back to the window so it appears as available loot. It is
			// removed from the inventory last, after it has been placed.
			_takeBackpackWindowController.Add(armorToThrow.Data);
			_takeBackpackWindowController.UpdateItemViewsStates();
			_localPlayer.Inventory.Armor.Remove(armorToThrow);
		}

		private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
		{
			// Item strings are joined with '#'; for example, two items serialized as "a" and "b"
			// give "a#b". The drop is spawned locally, then announced through the sync manager.
			string serializedData = string.Join("#", itemsData.Select(i => i.Serialize()));
			IDropItem dropItem = _dropItemSpawner.CreateAndSpawnDropItem(position, serializedData);
			_dropItemSyncManager.SendCreateItem(dropItem);
		}

		public void CustomUpdate(float deltaTime)
		{
			// The timers run in two phases. In the frame the 0.3 s delay ends, the 0.2 s interval
			// starts and is already reduced by that frame's deltaTime in the block below. With
			// deltaTime 0.1, the first item is tried about 0.2 s after the delay ends.
			if (_timerBefore.HasValue)
			{
				_timerBefore -= deltaTime;
				if (_timerBefore <= 0f)
				{
					_timerBefore = null;
					_timerBetween = TimerBetweenItemsMaxValue;
					_itemsToTakeCounter = 0;
				}
			}

			if (_timerBetween.HasValue)
			{
				_timerBetween -= deltaTime;
				if (_timerBetween <= 0f)
				{
					_timerBetween = TimerBetweenItemsMaxValue;
					// The index advances even when TryTakeItem does nothing because the window is
					// closed, so the queue still runs to its end. One extra tick after the last
					// item clears the interval timer.
					if (_itemsToTakeCounter < _itemsToTake.Count)
					{
						TryTakeItem(_itemsToTake[_itemsToTakeCounter]);
						_itemsToTakeCounter++;
					}
					else
					{
						_timerBetween = null;
					}
				}
			}
		}
	}
}
