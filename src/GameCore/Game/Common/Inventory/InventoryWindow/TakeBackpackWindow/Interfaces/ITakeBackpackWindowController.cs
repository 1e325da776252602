/*
 * Declares the take-backpack window, which is both an IWindow and an ILogic keyed by
 * ETakeBackpackWindowLogicUnit. Initialize binds an IInventory. Draw fills the window, and Add and
 * Remove change single entries. SetOnTakeSelectedItems registers the callback that receives the
 * selected items as IInventoryItemData. SetItemViewState and UpdateItemViewsStates adjust per-item
 * view states, and IsOpen reports whether the window is open.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;
using System.Collections.Generic;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces
{
    public interface ITakeBackpackWindowController : ILogic<ETakeBackpackWindowLogicUnit>, IWindow
    {
        bool IsOpen { get; }

        void Initialize(IInventory inventory);
        void SetItemViewState(IInventoryItemData itemData, EInventoryGroupBackpackItemState state);
        void SetOnTakeSelectedItems(Action<IEnumerable<IInventoryItemData>> onTake);

        /// <summary>
        /// The two Draw overloads accept either inventory item data or IDropItem instances.
        /// </summary>
        void Draw(IEnumerable<IInventoryItemData> data);
        void Draw(IEnumerable<IDropItem> dropItems);
        void Add(IInventoryItemData itemData);
        void Remove(IInventoryItemData itemData);
        void UpdateItemViewsStates();
    }
}
