/*
 * Declares the main inventory window, which is both an IWindow and an ILogic keyed by
 * EInventoryWindowLogicUnit. Initialize binds an IInventory, and SubscribeWindowResult registers a
 * listener for open and close results. OnThrowItem reports items as IInventoryItemData rather than
 * as typed items.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Interfaces
{
    public interface IInventoryWindow : ILogic<EInventoryWindowLogicUnit>, IWindow, IDisposable
    {
        event Action<IInventoryItemData> OnThrowItem;

        void Initialize(IInventory inventory);
        void SetInventoryButtonState(bool state);
        void SubscribeWindowResult(Action<EInventoryWindowResult> onWindowResult);
    }
}
