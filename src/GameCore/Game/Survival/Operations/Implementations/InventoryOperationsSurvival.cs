/*
 * Connects the local player's inventory to drop items (backpacks) in survival mode. Initialize
 * resolves every dependency from the container and subscribes to player, window and network
 * events, so it has to run before any other member is used. Entering a drop-item area opens the
 * take-backpack window, and the items the player picks are moved into the inventory. When no
 * weapon slot is free, a picked weapon replaces the current one. Thrown items join a drop item in
 * the area or spawn a new one, and on death the whole inventory is spawned as one drop item.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Survival.ItemsCollector.Interfaces;
using General.ABTests.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.DailyTasks.General.Enums;
using General.DailyTasks.General.Interfaces;
using General.Interfaces;
using GameCore.Game.Common.Enums;
using Network.Interfaces;
using UnityEngine;
using Zenject;

namespace GameCore.Game.Survival.Operations.Implementations
{
public class InventoryOperationsSurvival : IInventoryOperationsSurvival
{
    /// <summary>
    /// Height added above a ground position when a drop item is spawned; a free place at y = 0
    /// spawns the item at y = 1.15.
    /// </summary>
    public const float DropItemYOffset = 1.15f;
    
    /// <summary>
    /// Only stored by the constructor; every service below is resolved from it in Initialize, so
    /// all of them are null until Initialize runs.
    /// </summary>
    private readonly DiContainer _container;
    
    private IPlayer _localPlayer;
    private IAidKitsController _aidKitsController;
    private IArmorController _armorController;
    private IDailyTasksProgressStorage _dailyTasksProgressStorage;
    private IDropItemMediator _dropItemMediator;
    private IDropItemSpawner _dropItemSpawner;
    private IDropItemSyncManager _dropItemSyncManager;
    private IHudController _hudController;
    private IInventoryWindow _inventoryWindow;
    private IItemsCollector _itemsCollector;
    private INetworkEventSystem _networkEventSystem;
    private INetworkProperties _networkProperties;
    private ITakeBackpackWindowController _takeBackpackWindow;
    private IWeaponDataProvider _weaponDataProvider;
    private IWeaponSelector _weaponSelector;
    private IWindowFSM<EGameWindowType> _windowFsm;
    private IAnalyticsEvents _analytics;
    private IABTestFirstDropItemGoodWeapon _aBTestFirstDropItemGoodWeapon;
    /// <summary>
    /// Set after the player throws an item. While it is true, entering an area does not open the
    /// window automatically; it is cleared when the player leaves an area that has no items left.
    /// </summary>
    private bool _isThrownFromBackpack;
    /// <summary>
    /// Drop items that already have an OnItemChange handler, so opening the same backpack again
    /// does not attach a second redraw handler; HashSet.Add returns false for one already present.
    /// </summary>
    private readonly HashSet<IDropItem> _subscribedDropItems = new HashSet<IDropItem>();
    
    public InventoryOperationsSurvival(DiContainer container)
    {
        _container = container;
    }

    /// <summary>
    /// Call this once, with the local player, before OpenAndCollectDropItems, TryToUseAidKit,
    /// CustomUpdate or Dispose.
    /// </summary>
    public void Initialize(IPlayer localPlayer)
    {
        _localPlayer = localPlayer;
        _aidKitsController = _container.Resolve<IAidKitsController>();
        _armorController = _container.Resolve<IArmorController>();
        _dailyTasksProgressStorage = _container.Resolve<IDailyTasksProgressStorage>();
        _dropItemMediator = _container.Resolve<IDropItemMediator>();
        _dropItemSpawner = _container.Resolve<IDropItemSpawner>();
        _dropItemSyncManager = _container.Resolve<IDropItemSyncManager>();
        _hudController = _container.Resolve<IHudController>();
        _inventoryWindow = _container.Resolve<IInventoryWindow>();
        _itemsCollector = _container.Resolve<IItemsCollector>();
        _networkEventSystem = _container.Resolve<INetworkEventSystem>();
        _networkProperties = _container.Resolve<INetworkProperties>();
        _takeBackpackWindow = _container.Resolve<ITakeBackpackWindowController>();
        _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
        _weaponSelector = _container.Resolve<IWeaponSelector>();
        _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
        _analytics = _container.Resolve<IAnalyticsEvents>();
        _aBTestFirstDropItemGoodWeapon = _container.Resolve<IABTestFirstDropItemGoodWeapon>();
        // Used only for the landing-completion callback below, so it is kept as a local.
        var  localPlayerLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();
        _localPlayer.Model.OnDie += LocalPlayerOnDie;
        
        
        // When the master role moves and this client becomes master, it spawns 60 drop items, but
        // only if the mediator holds none yet; this keeps a second master from spawning a second
        // set.
        _networkEventSystem.OnChangeMaster += masterId =>
        {
            if (_networkProperties.LocalPlayerIsMaster)
            {
                if (_dropItemMediator.Count == 0)
                {
                    _dropItemSpawner.CreateAndSpawnDropItems(60);
                }
            }
        };
        
        // The same master-only, empty-only spawn of 60 items runs once the local player's landing
        // completes.
        localPlayerLandingAreaController.AddOnComplete(() =>
        {
            if (_networkProperties.LocalPlayerIsMaster)
            {
                if (_dropItemMediator.Count == 0)
                {
                    _dropItemSpawner.CreateAndSpawnDropItems(60);
                }
            }
        });

        _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea += OnDropItemsArea;
        _inventoryWindow.OnThrowItem += OnThrowItemFromInventory;
        _takeBackpackWindow.Initialize(_localPlayer.Inventory);
        _aidKitsController.Initialize(_localPlayer);
        _itemsCollector.Initialize(_localPlayer);
    }
    
    /// <summary>
    /// The HUD action button follows the area state. Entering opens the window only if the player
    /// is alive and has not just thrown an item. Leaving reopens the window if the hitting
    /// controller still reports items; otherwise it returns to NothingWindow and clears the thrown
    /// flag.
    /// </summary>
    private void OnDropItemsArea(bool inArea)
    {
        var itemsInAreaCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
        _hudController.SetElementState(EHudControllerElement.ActionButton, inArea);
        if (inArea)
        {
            if (_isThrownFromBackpack == false && _localPlayer.Model.IsLive)
            {
                OpenAndCollectDropItems();
            }
        }
        else
        {
            if (itemsInAreaCount != 0)
            {
                OpenAndCollectDropItems();
            }
            else
            {
                _windowFsm.Advance(EGameWindowType.NothingWindow);
                _isThrownFromBackpack = false;
            }
        }
    }
    
    public void OpenAndCollectDropItems()
    {
        // Returns without touching the window when no drop items are in the area.
        if (_localPlayer.AvatarHittingController.DropItemsInAreaCount == 0)
        {
            return;
        }

        var dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;
        // The A/B test gets the area items before anything is counted or drawn, so any weapon it
        // adds to the first drop item is shown.
        _aBTestFirstDropItemGoodWeapon.TryAddWeaponToFirstDropItem(dropItemsInArea);
        foreach (var dropItem in dropItemsInArea)
        {
            // Daily-task progress is added for each matching drop item on every call, because it
            // runs before the duplicate check below. Opening the same player backpack twice counts
            // two.
            if (dropItem.ItemType == EDropItemType.WeaponBackpackPlayer)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.OpenPlayerDropItem, 1);
            }
            else if( dropItem.ItemType == EDropItemType.WeaponBackpackStart)
            {
                _dailyTasksProgressStorage.AddProgress(EDailyTasksType.OpenStartDropItem, 1);
            }
            
            if (!_subscribedDropItems.Add(dropItem))
            {
                continue;
            }
            
            // The handler keeps the dropItemsInArea collection from this call and redraws the
            // window with it whenever that drop item changes while the window is open.
            dropItem.OnItemChange += changedDropItem =>
            {
                if (_takeBackpackWindow.IsOpen)
                {
                    _takeBackpackWindow.Draw(dropItemsInArea);
                }
            };
        }
        
        // The take callback is set before the window state changes. The window is drawn before the
        // collector runs, so it shows the area items as they are at that moment.
        _takeBackpackWindow.SetOnTakeSelectedItems(OnTakeSelectedItems);
        _windowFsm.Advance(EGameWindowType.TakeBackpackWindow);
        _takeBackpackWindow.Draw(dropItemsInArea);
        _itemsCollector.CollectItemsInArea(dropItemsInArea);
    }
    
    public void TryToUseAidKit()
    {
        _aidKitsController.TryToUseAidKit();
    }
    
    private void OnTakeSelectedItems(IEnumerable<IInventoryItemData> itemsToTake)
    {
        // Copied once so the loop runs over a fixed set while the loop body removes entries from
        // the window.
        IInventoryItemData[] itemsToTakeArray = itemsToTake.ToArray();
        foreach (var itemData in itemsToTakeArray)
        {
            // Only weapons taken while no equipped slot is free need a slot check. For example, a
            // pistol with FreePistolsCount 0 replaces the current weapon, while a non-pistol with
            // FreeLargeCount 1 is simply taken.
            if(itemData.ItemType == EInventoryItemType.Weapon &&
                _localPlayer.Inventory.Weapons.FreeEquipedCount == 0)
            {
                var weaponData = _weaponDataProvider.GetWeaponData(itemData.Name);
                var weaponType = weaponData.WeaponType;
                if (weaponType == EWeaponType.Pistol)
                {
                    if (_localPlayer.Inventory.Weapons.FreePistolsCount == 0)
                    {
                        ChangeCurrentWeaponToSelected(itemData);
                    }
                    else
                    {
                        TakeItem(itemData);
                    }
                }
                else
                {
                    if (_localPlayer.Inventory.Weapons.FreeLargeCount == 0)
                    {
                        ChangeCurrentWeaponToSelected(itemData);
                    }
                    else
                    {
                        TakeItem(itemData);
                    }
                }
            }
            else
            {
                TakeItem(itemData);
            }
        }
    }
    
    /// <summary>
    /// When the default weapon is in hand, the first weapon in the inventory is dropped instead of
    /// it. The dropped weapon goes through OnThrowItemFromInventory, so it lands in the area's drop
    /// item or a new one before the selected item is taken.
    /// </summary>
    private void ChangeCurrentWeaponToSelected(IInventoryItemData itemData)
    {
        var isDefaultWeapon = _localPlayer.WeaponsContainer.CurrentWeapon == _localPlayer.WeaponsContainer.DefaultWeapon;
        var currentWeapon = isDefaultWeapon ? 
            _localPlayer.Inventory.Weapons.GetContainsItems().FirstOrDefault() : 
            _localPlayer.WeaponsContainer.CurrentWeapon;
        
        _localPlayer.Inventory.Weapons.Remove(currentWeapon);
        OnThrowItemFromInventory(currentWeapon.Data);
        _localPlayer.AvatarHittingController.TakeItem(itemData);
        _analytics.AnalyticsBattleFinishController.AddLootTake(1);
        var weapons = _localPlayer.Inventory.Weapons.GetEquipedItems();
        // Every equipped weapon whose name matches becomes current in turn, so with duplicate
        // names the last match is the one left selected.
        foreach (var weapon in weapons)
        {
            if (weapon.Name == itemData.Name)
            {
                _localPlayer.WeaponsContainer.SetCurrentWeapon(weapon);
            }
        }
        
        // The taken item leaves the window, and the weapon selector is pointed at it. The window
        // is then redrawn and collected from the area's current items, which now include the
        // dropped weapon.
        _takeBackpackWindow.Remove(itemData);
        _weaponSelector.SelectWeapon(itemData.Name);
        var items = _localPlayer.AvatarHittingController.DropItemsInArea;
        _takeBackpackWindow.Draw(items);
        _itemsCollector.CollectItemsInArea(items);
    }
    
    /// <summary>
    /// Takes a single item without touching equipped weapons: the item moves into the inventory,
    /// leaves the window, and one loot take is counted.
    /// </summary>
    private void TakeItem(IInventoryItemData itemData)
    {
        _localPlayer.AvatarHittingController.TakeItem(itemData);
        _takeBackpackWindow.Remove(itemData);
        _analytics.AnalyticsBattleFinishController.AddLootTake(1);
    }
    
    private void OnThrowItemFromInventory(IInventoryItemData thrownItemData)
    {
        var itemsInAreaCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
        // In an area, the item goes into the first drop item there, both locally and through the
        // mediator, and is shown in the open window. Otherwise a new drop item is spawned at a
        // free place near the player, raised by DropItemYOffset.
        if (itemsInAreaCount != 0)
        {
            var dropItem = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea.FirstOrDefault();
            dropItem.AddInnerItem(thrownItemData);
            _dropItemMediator.AddInnerItem(dropItem, thrownItemData);
            _takeBackpackWindow.Add(thrownItemData);
            _takeBackpackWindow.UpdateItemViewsStates();
        }
        else
        {
            var freePlaceAroundPosition = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();
            var position = new Vector3(
                freePlaceAroundPosition.x,
                freePlaceAroundPosition.y + DropItemYOffset,
                freePlaceAroundPosition.z);
            
            CreateDropItem(new List<IInventoryItemData> {thrownItemData}, position);
        }
        
        // Armor is chosen again, since the thrown item may have been armor. The flag then stops
        // OnDropItemsArea from reopening the window on its own.
        _armorController.FindAndSelectBestArmor();
        _isThrownFromBackpack = true;
    }

    /// <summary>
    /// Each item is serialized and the strings are joined with '#'; two items serializing to "a"
    /// and "b" become "a#b". The drop item is spawned locally from that string and then sent to
    /// other clients by the sync manager.
    /// </summary>
    private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
    {
        var serializeStrings = itemsData.Select(i => i.Serialize());
        var concatString = string.Join("#".ToString(), serializeStrings);
        var dropItem = _dropItemSpawner.CreateAndSpawnDropItem(position, concatString);
        _dropItemSyncManager.SendCreateItem(dropItem);
    }
    
    /// <summary>
    /// All inventory items go into one drop item at the player's position, raised by
    /// DropItemYOffset. With an empty inventory nothing is spawned.
    /// </summary>
    private void LocalPlayerOnDie(
        EHitType hitType, 
        EDamageType damageType, 
        EWeaponType weaponType,
        int damageOwnerId,
        int weaponId,
        int[] assits)
    {
        if (_localPlayer.Inventory.ItemsCount != 0)
        {
            var inventoryItemsDatas = _localPlayer.Inventory.GetAllIInventoryItemData();
            var position = new Vector3(
                _localPlayer.Position.x,
                _localPlayer.Position.y + DropItemYOffset,
                _localPlayer.Position.z);
            
            CreateDropItem(inventoryItemsDatas, position);
        }
    }

    /// <summary>
    /// Passes the frame time to the items collector and then to the aid-kit controller.
    /// </summary>
    public void CustomUpdate(float deltaTime)
    {
        _itemsCollector.CustomUpdate(deltaTime);
        _aidKitsController.CustomUpdate(deltaTime);
    }

    /// <summary>
    /// Removes the three handlers added to the inventory window, the player model and the hitting
    /// controller, and disposes the aid-kit controller.
    /// </summary>
    public void Dispose()
    {
        _inventoryWindow.OnThrowItem -= OnThrowItemFromInventory;
        _localPlayer.Model.OnDie -= LocalPlayerOnDie;
        _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea -= OnDropItemsArea;
        _aidKitsController.Dispose();
    }
}
}
