/*
 * Gives the local player a sandbox inventory and moves items between that inventory and drop items
 * in the world. Initialize must run first: it resolves every service from the container,
 * subscribes to player death, drop-area and inventory-throw events, fills every ammo type, and
 * spawns one drop item per weapon type. Entering or leaving a drop area opens or closes the
 * take-backpack window. Items chosen there go into the inventory, swapping out a weapon when the
 * matching slots are full. Thrown items join a nearby drop item or spawn a new one. On death the
 * whole inventory is dropped. The _isThrownFromBackpack flag links throws to the area handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Data;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Polygon.Operations.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Interfaces;
using UnityEngine;
using Zenject;

namespace GameCore.Game.Polygon.Operations.Implementations
{
    public class InventoryOperationsPolygon : IInventoryOperationsPolygon, IDisposable, IUpdatable
    {
        /// <summary>
        /// Source for every service reference below; none is resolved until Initialize runs.
        /// </summary>
        private readonly DiContainer _container;
        
        private IPlayer _localPlayer;
        private IDropItemSpawner _dropItemSpawner;
        private ITakeBackpackWindowController _takeBackpackWindow;
        private IDropItemMediator _dropItemMediator;
        private IHudController _hudController;
        private IWeaponSelector _weaponSelector;
        private ISpawnPointProviderPolygon _spawnPointProvider;
        private IWeaponDataProvider _weaponDataProvider;
        private IAmmoDataProvider _ammoDataProvider;
        private IInventoryItemFactory _inventoryItemFactory;
        private IInventoryWindow _inventoryWindow;
        private IWindowFSM<EGameWindowType> _windowFsm;
        private IArmorController _armorController;

        /// <summary>
        /// Added to the y of every spawn position this class computes, for both thrown items and
        /// death drops.
        /// </summary>
        public const float DropItemYOffset = 1.15f;

        /// <summary>
        /// Set by every throw. While it is true, entering a drop area does not open the take
        /// window; it is cleared only when the player leaves all drop areas.
        /// </summary>
        private bool _isThrownFromBackpack;

        /// <summary>
        /// Drop items whose OnItemChange already has a redraw handler from this class, so reopening
        /// the window never adds a second handler.
        /// </summary>
        private readonly HashSet<IDropItem> _subscribedDropItems = new HashSet<IDropItem>();
        
        public InventoryOperationsPolygon(DiContainer container)
        {
            _container = container;
        }
        
        /// <summary>
        /// The spawn point provider must already hold its drop item points, because
        /// CreateWeaponDropItems reads them at the end of this method.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            _dropItemSpawner = _container.Resolve<IDropItemSpawner>();
            _takeBackpackWindow = _container.Resolve<ITakeBackpackWindowController>();
            _dropItemMediator = _container.Resolve<IDropItemMediator>();
            _hudController = _container.Resolve<IHudController>();
            _weaponSelector = _container.Resolve<IWeaponSelector>();
            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _ammoDataProvider = _container.Resolve<IAmmoDataProvider>();
            _spawnPointProvider = _container.Resolve<ISpawnPointProviderPolygon>();
            _inventoryItemFactory = _container.Resolve<IInventoryItemFactory>();
            _inventoryWindow = _container.Resolve<IInventoryWindow>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            _armorController = _container.Resolve<IArmorController>();

            _localPlayer.Model.OnDie += LocalPlayerOnDie; 
            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea += OnDropItemsArea;
            
            _inventoryWindow.OnThrowItem += OnThrowItemFromInventory;
            
            _takeBackpackWindow.Initialize(_localPlayer.Inventory);

            AwardPlayerWithAmmo();
            
            CreateWeaponDropItems();
        }

        /// <summary>
        /// Zeroes each ammo's quantity and then adds the fixed amount, so the final count does not
        /// depend on what the factory set. For example, a factory value of 30 becomes 0 and then
        /// 999999.
        /// </summary>
        private void AwardPlayerWithAmmo()
        {
            var ammosData = _ammoDataProvider.GetAllAmmoData();
            
            foreach (var ammoData in ammosData)
            {
                var ammo = _inventoryItemFactory.CreateAmmo(_localPlayer, ammoData.Name);
                ammo.Data.ChangeQuantity(-ammo.Data.Quantity);
                ammo.Data.ChangeQuantity(999999);
                _localPlayer.Inventory.Ammos.Push(ammo);
            }
        }
        
        /// <summary>
        /// Spawns one drop item per weapon type, holding every weapon of that type. Each weapon is
        /// serialized with quantity 1, and the entries are joined with '#'.
        /// </summary>
        private void CreateWeaponDropItems()
        {
            var weaponDatas = _weaponDataProvider.GetAllWeaponDatas().Where(w => w.WeaponType != EWeaponType.Default);
            var dropItemsPoints = _spawnPointProvider.GetAllDropItemsPoints();
            // This list includes Default. Default matches no filtered data and is skipped, but it
            // still counts toward the spawn point check.
            var weaponTypes = Enum.GetValues(typeof(EWeaponType)).Cast<EWeaponType>().ToList();

            // Each enum value's position in weaponTypes is used as a point index. Requiring at
            // least as many points as values keeps every index in range.
            if (dropItemsPoints.Count < weaponTypes.Count)
            {
                throw new Exception("Error. Count of DropItems spawn points must be equal or more than WeaponTypes");
            }

            foreach (var weaponType in weaponTypes)
            {
                var weaponDatasByType = weaponDatas.Where(w => w.WeaponType == weaponType);

                if (weaponDatasByType.Count() > 0)
                {
                    List<string> weaponDataStrings = new List<string>();
                    
                    foreach (var weaponData in weaponDatasByType)
                    {
                        InventoryItemData inventoryItemData = new InventoryItemData(weaponData.WeaponName, weaponData.WeaponIcon, Common.Inventory.Structure.Enums.EInventoryItemType.Weapon, 1);
                        weaponDataStrings.Add(inventoryItemData.Serialize());
                    }

                    string dropItemString = String.Join('#'.ToString(), weaponDataStrings);
                    
                    // The n-th enum value always takes the n-th point, so each type spawns at the
                    // same spot every time.
                    SpawnPointInfo point = dropItemsPoints[weaponTypes.IndexOf(weaponType)];
                    _dropItemSpawner.CreateAndSpawnDropItem(point.Position, dropItemString);
                }
            }
        }
        
        /// <summary>
        /// Fires on entering or leaving a drop area. The action button follows inArea. Leaving
        /// while other drop items are still in range reopens the window for those items.
        /// </summary>
        private void OnDropItemsArea(bool inArea)
        {
            var dropItemsInCount = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount;
            _hudController.SetElementState(EHudControllerElement.ActionButton, inArea);

            if (inArea)
            {
                // A drop item created by a throw can put the player inside an area right away, so
                // the window stays shut until the flag is cleared.
                if (!_isThrownFromBackpack)
                {
                    if (_localPlayer.Model.IsLive)
                        OpenAndCollectDropItems();
                }
            }
            else
            {
                if (dropItemsInCount == 0)
                {
                    _windowFsm.Advance(EGameWindowType.NothingWindow);
                    _isThrownFromBackpack = false;
                }
                else
                {
                    OpenAndCollectDropItems();
                }
            }
        }

        /// <summary>
        /// Shared by the area handler and callers of the interface. It does nothing when no drop
        /// item is in range.
        /// </summary>
        public void OpenAndCollectDropItems()
        {
            if (_localPlayer.AvatarHittingController.DropItemsInAreaCount == 0)
                return;
            
            var dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;

            foreach (var dropItem in dropItemsInArea)
            {
                // HashSet.Add returns false for items already seen, so each drop item gets its
                // redraw handler only once.
                if (!_subscribedDropItems.Add(dropItem))
                    continue;

                // The handler redraws the list captured at subscription time, and only while the
                // window is open.
                dropItem.OnItemChange += (changedDropItem) =>
                {
                    if (_takeBackpackWindow.IsOpen)
                    {
                        _takeBackpackWindow.Draw(dropItemsInArea);
                    }
                };
            }
            
            // The callback is set before the window state changes and before the first Draw, so
            // the selection is routed here from the first frame.
            _takeBackpackWindow.SetOnTakeSelectedItems(OnTakeSelectedItems);
            _windowFsm.Advance(EGameWindowType.TakeBackpackWindow);
            _takeBackpackWindow.Draw(dropItemsInArea);
        }

        /// <summary>
        /// Non-weapons are always taken. A weapon is taken directly if a general equipped slot is
        /// free. Otherwise it needs a free pistol slot if it is a pistol, or a free large slot if
        /// not. If that slot class is full, the current weapon is swapped out.
        /// </summary>
        private void OnTakeSelectedItems(IEnumerable<IInventoryItemData> itemsToTake)
        {
            // The sequence is copied to an array once, before any item is taken or removed from
            // the window.
            foreach (var itemData in itemsToTake.ToArray())
            {
                if (itemData.ItemType == EInventoryItemType.Weapon)
                {
                    if (_localPlayer.Inventory.Weapons.FreeEquipedCount == 0)
                    {
                        var weaponType = _weaponDataProvider.GetWeaponData(itemData.Name).WeaponType;
                        
                        if (weaponType == EWeaponType.Pistol)
                        {
                            if (_localPlayer.Inventory.Weapons.FreePistolsCount == 0)
                                ChangeCurrentWeaponToSelected(itemData);
                            else
                                TakeItem(itemData);
                        }
                        else
                        {
                            if (_localPlayer.Inventory.Weapons.FreeLargeCount == 0)
                                ChangeCurrentWeaponToSelected(itemData);
                            else
                                TakeItem(itemData);
                        }
                    }
                    else
                    {
                        TakeItem(itemData);
                    }
                }
                else
                {
                    TakeItem(itemData);
                }
            }
        }
        
        /// <summary>
        /// Holding the default weapon means there is nothing to throw from the hands, so the first
        /// weapon in the inventory is thrown instead.
        /// </summary>
        private void ChangeCurrentWeaponToSelected(IInventoryItemData itemData)
        {
            bool isDefaultWeapon = _localPlayer.WeaponsContainer.CurrentWeapon == _localPlayer.WeaponsContainer.DefaultWeapon;

            // if current weapon default -> take any weapon from inventory
            IWeapon weaponToThrow = isDefaultWeapon ? _localPlayer.Inventory.Weapons.GetContainsItems().FirstOrDefault() : _localPlayer.WeaponsContainer.CurrentWeapon;

            _localPlayer.Inventory.Weapons.Remove(weaponToThrow);
            
            // Going through the throw handler puts the old weapon into a nearby drop item or a new
            // one, and sets _isThrownFromBackpack.
            OnThrowItemFromInventory(weaponToThrow.Data);
            
            _localPlayer.AvatarHittingController.TakeItem(itemData);

            var equipedWeapons = _localPlayer.Inventory.Weapons.GetEquipedItems();

            // Matches by name among the equipped weapons, so the weapon just taken becomes the
            // current one.
            foreach (var weapon in equipedWeapons)
            {
                if (weapon.Name == itemData.Name)
                {
                    _localPlayer.WeaponsContainer.SetCurrentWeapon(weapon);
                }
            }
            
            _takeBackpackWindow.Remove(itemData);
            
            _weaponSelector.SelectWeapon(itemData.Name);
            
            // The window is redrawn after the removal, so it shows the thrown weapon added by the
            // throw handler.
            var dropItemsInArea = _localPlayer.AvatarHittingController.DropItemsInArea;
            
            _takeBackpackWindow.Draw(dropItemsInArea);
        }
        
        /// <summary>
        /// Adds the item through the hitting controller, then drops its entry from the take window.
        /// </summary>
        private void TakeItem(IInventoryItemData itemData)
        {
            _localPlayer.AvatarHittingController.TakeItem(itemData);
            _takeBackpackWindow.Remove(itemData);
        }

        /// <summary>
        /// With a drop item in range, the thrown item joins the first one, both locally and through
        /// the mediator. Its entry is also added to the window if the window is open. With none in
        /// range, a new drop item is spawned at a free place near the avatar.
        /// </summary>
        private void OnThrowItemFromInventory(IInventoryItemData thrownItemData)
        {
            var dropItemsInArea = _localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInArea;
            
            if (_localPlayer.AvatarsContainer.AvatarHittingController.DropItemsInAreaCount != 0)
            {
                var dropItem = dropItemsInArea.FirstOrDefault();
                dropItem.AddInnerItem(thrownItemData);
                _dropItemMediator.AddInnerItem(dropItem, thrownItemData);

                if (_takeBackpackWindow.IsOpen)
                {
                    _takeBackpackWindow.Add(thrownItemData);
                    _takeBackpackWindow.UpdateItemViewsStates();
                }
            }
            else
            {
                var freePosition = _localPlayer.AvatarsContainer.AvatarHittingController.GetFreePlaceAround();
                Vector3 spawnPosition = new Vector3(freePosition.x, freePosition.y + DropItemYOffset, freePosition.z);
                CreateDropItem(new List<IInventoryItemData>() { thrownItemData }, spawnPosition);
            }
            
            // Best armor is picked again after every throw, since the thrown item may have been
            // the armor in use.
            _armorController.FindAndSelectBestArmor();

            _isThrownFromBackpack = true;
        }
        
        /// <summary>
        /// Uses the same '#'-joined serialized format as CreateWeaponDropItems, so all drop items
        /// in this class are spawned from one kind of string.
        /// </summary>
        private void CreateDropItem(IEnumerable<IInventoryItemData> itemsData, Vector3 position)
        {
            string serializeItemsString = String.Join('#'.ToString(), itemsData.Select(i => i.Serialize()));
            _dropItemSpawner.CreateAndSpawnDropItem(position, serializeItemsString);
        }

        /// <summary>
        /// The hit details are not used. Dying drops everything as one drop item above the player's
        /// position, and nothing is spawned when the inventory is empty.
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
                var itemsDatas = _localPlayer.Inventory.GetAllIInventoryItemData();
                var spawnPosition = new Vector3(_localPlayer.Position.x, _localPlayer.Position.y + DropItemYOffset, _localPlayer.Position.z);
                CreateDropItem(itemsDatas, spawnPosition);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
        }

        /// <summary>
        /// Undoes the three subscriptions made in Initialize, so Initialize must have run first.
        /// </summary>
        public void Dispose()
        {
            _inventoryWindow.OnThrowItem -= OnThrowItemFromInventory;
            _localPlayer.Model.OnDie -= LocalPlayerOnDie; 
            _localPlayer.AvatarsContainer.AvatarHittingController.OnDropItemsArea -= OnDropItemsArea;
        }
    }
}
