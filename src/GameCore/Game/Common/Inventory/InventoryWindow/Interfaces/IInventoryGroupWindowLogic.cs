/*
 * Declares generic window logic for one item group, typed by its logic-unit enum, which must be a
 * struct, and its IInventoryItem type. Initialize binds an IInventoryGroupAdvanced, and
 * OnThrowItem reports items to throw.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Interfaces
{
    public interface IInventoryGroupWindowLogic<TLogicUnit, TInventoryItem>
        : ILogic<TLogicUnit>, IDisposable where TLogicUnit : struct where TInventoryItem : IInventoryItem
    {
        event Action<TInventoryItem> OnThrowItem;

        void Initialize(IInventoryGroupAdvanced<TInventoryItem> itemsGroup);
        void ResetDragState();
    }
}
