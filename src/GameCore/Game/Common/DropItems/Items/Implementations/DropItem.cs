/*
 * A box of inventory items on the ground, holding its contents as a list parsed from a '#'-joined
 * string. The factory binds a view and sets the position, and Build registers the box with the
 * mediator and hands it to the view. Take moves one item into a character's inventory, reports the
 * removal through the mediator so other clients follow, and destroys the box once it is empty.
 * Destroy announces the take over the network, while DestroyWithoutSync is the local path used for
 * remote events and bulk clearing; a flag makes teardown run once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.DropItems.Enums;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Enums;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.DropItems.Items.Implementations
{
    public class DropItem : IDropItem
    {
        /// <summary>
        /// A serialised item containing '#' would be split into two entries when parsed.
        /// </summary>
        public const char ItemsSeparator = '#';

        private readonly List<IInventoryItemData> _items;

        private IBinder<EDropItemLogicUnit> _binder;
        private IDropItemMediator _dropItemMediator;
        private IDropItemSyncManager _dropItemSyncManager;
        private readonly IInventoryItemFactory _inventoryItemFactory;
        private bool _isDestroyed;

        public DropItem(EDropItemType itemType, string value, IInventoryItemFactory inventoryItemFactory)
        {
            ItemType = itemType;
            _inventoryItemFactory = inventoryItemFactory;
            // A null or empty value gives an empty box; "a#b" gives two items.
            _items = string.IsNullOrEmpty(value)
                ? new List<IInventoryItemData>()
                : value.Split(ItemsSeparator).Select(s => (IInventoryItemData)new InventoryItemData(s)).ToList();
        }

        public event Action<IDropItem> OnItemChange;
        public event Action OnItemDestroy;

        public EDropItemType ItemType { get; }

        public Vector3 Position { get; private set; }

        /// <summary>
        /// Serialised again from the current list, so it reflects items already taken.
        /// </summary>
        public string Value => string.Join(ItemsSeparator.ToString(), _items.Select(i => i.Serialize()));

        public int Count => _items.Count;

        public Sprite Icon { get; private set; }

        public void BinderInitialize(IBinder<EDropItemLogicUnit> binder)
        {
            _binder = binder;
        }

        public void SetPosition(Vector3 position)
        {
            Position = position;
            // The binder has to be set before this is called.
            _binder.InvokeEvent(EDropItemLogicUnit.SetPosition, position);
        }

        public void SetIcon(Sprite icon)
        {
            Icon = icon;
        }

        public void Build(IDropItemMediator dropItemMediator, IDropItemSyncManager dropItemSyncManager)
        {
            _dropItemMediator = dropItemMediator;
            _dropItemSyncManager = dropItemSyncManager;
            _dropItemMediator.Register(this);
            _binder.InvokeEvent(EDropItemLogicUnit.SetDropItemToView, this);
        }

        public IEnumerable<IInventoryItemData> GetItems()
        {
            // Returns a copy so callers can Take items while enumerating it.
            return _items.ToList();
        }

        // Moves one of this box's items into the character's inventory; ammo joins the ammo of its kind already carried.
        public void Take(ICharacter character, IInventoryItemData inventoryItemData)
        {
            // Membership uses the list's equality check; an item not in the box is ignored and
            // nothing is sent.
            if (!_items.Contains(inventoryItemData))
                return;

            // Local removal comes first, then the broadcast through the mediator, then the
            // inventory change.
            RemoveInnerItem(inventoryItemData);
            _dropItemMediator?.RemoveInnerItem(this, inventoryItemData);
            PutIntoInventory(character, inventoryItemData);

            // Taking the last item destroys the box, which also sends a take to other clients.
            if (_items.Count == 0)
                Destroy();
        }

        private void PutIntoInventory(ICharacter character, IInventoryItemData itemData)
        {
            var inventory = character.Inventory;
            switch (itemData.ItemType)
            {
                case EInventoryItemType.Weapon:
                    inventory.Weapons.Push(_inventoryItemFactory.CreateWeapon(character, itemData));
                    break;
                case EInventoryItemType.Ammo:
                    // Ammo of a kind already carried is merged: 30 carried plus 10 taken becomes
                    // 40, and the ammo container is told its quantity changed.
                    var carried = inventory.Ammos.GetByName(itemData.Name);
                    if (carried != null)
                    {
                        carried.Data.ChangeQuantity(itemData.Quantity);
                        inventory.Ammos.OnChangeItemQuantity(carried);
                    }
                    else
                    {
                        inventory.Ammos.Push(_inventoryItemFactory.CreateAmmo(character, itemData));
                    }
                    break;
                case EInventoryItemType.Armor:
                    inventory.Armor.Push(_inventoryItemFactory.CreateArmor(character, itemData));
                    break;
                case EInventoryItemType.AidKit:
                    inventory.AidKits.Push(_inventoryItemFactory.CreateAidKit(character, itemData));
                    break;
            }
        }

        public void AddInnerItem(IInventoryItemData inventoryItemData)
        {
            _items.Add(inventoryItemData);
            OnItemChange?.Invoke(this);
        }

        public void RemoveInnerItem(IInventoryItemData inventoryItemData)
        {
            // The exact instance is preferred; otherwise the first item with the same name and
            // type is removed, which covers data rebuilt from a network string. With two identical
            // entries, only one is removed.
            var item = _items.Contains(inventoryItemData)
                ? inventoryItemData
                : _items.FirstOrDefault(i => i.Name == inventoryItemData.Name && i.ItemType == inventoryItemData.ItemType);

            // The change event fires only when an item was actually removed.
            if (item != null && _items.Remove(item))
                OnItemChange?.Invoke(this);
        }

        public void Destroy()
        {
            if (_isDestroyed)
                return;

            _dropItemSyncManager?.SendTakeItem(this);
            DestroyWithoutSync();
        }

        public void DestroyWithoutSync()
        {
            if (_isDestroyed)
                return;

            // The flag is set before any side effect, so a call made again during teardown returns
            // at once.
            _isDestroyed = true;
            _dropItemMediator?.UnRegister(this);
            _binder.InvokeEvent(EDropItemLogicUnit.Destroy);
            OnItemDestroy?.Invoke();
            // Handlers are cleared only after OnItemDestroy has fired.
            Dispose();
        }

        public void Dispose()
        {
            OnItemChange = null;
            OnItemDestroy = null;
        }
    }
}
