/*
 * Keeps an ammo group's slot view in step with the group. Initialize subscribes to the group's
 * add, remove and quantity events, tells the view to initialize and pushes every slot. Adds and
 * removes re-sort the group and redraw all slots, while a quantity change sends only that slot's
 * count. When the view asks to remove a slot's item, the item leaves the group and is passed on
 * through OnThrowItem. BinderInitialize must run before Initialize, because Initialize sends
 * through the binder.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Views;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class InventoryGroupAmmoWindowLogic : IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAmmo>
    {
        private IInventoryGroupAdvanced<IAmmo> _ammoGroup;
        public event Action<IAmmo> OnThrowItem;

        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            // The view sends a boxed int slot index with this event, which the listener unboxes.
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.RemoveItemFromView, RemoveAmmoFromView);
        }

        public void Initialize(IInventoryGroupAdvanced<IAmmo> ammoGroup)
        {
            _ammoGroup = ammoGroup;
            _ammoGroup.OnAddItem += OnChangeItem;
            _ammoGroup.OnRemoveItem += OnChangeItem;
            _ammoGroup.OnChangeQuantity += OnChangeQuantity;
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.InitializeView, null);
            UpdateAllElements();
        }

        private void OnChangeItem(IAmmo ammoItem, int index)
        {
            // Sorting can move items to other slots, so redrawing only the changed slot is not
            // enough and every slot is redrawn.
            UpdateAllElements();
        }

        private void RemoveAmmoFromView(object someObject)
        {
            var index = (int)someObject;
            var item = _ammoGroup.GetItem(index);
            // Remove returns -1 when nothing was removed, so the throw event fires only after a
            // real removal.
            if (_ammoGroup.Remove(item) > -1) OnThrowItem?.Invoke(item);
        }

        private void UpdateAllElements()
        {
            // The comparer subtracts sort orders, so lower SortOrder comes first: 2 goes before 5
            // because 2 - 5 = -3.
            _ammoGroup.Sort((x, y) => x.AmmoData.SortOrder - y.AmmoData.SortOrder);
            for (int i = 0; i < _ammoGroup.MaxItemsCount; i++)
            {
                UpdateElement(i, _ammoGroup.GetItem(i));
            }
        }

        private void UpdateElement(int index, IAmmo item)
        {
            var elementData = new InventoryGroupElementData<IAmmo>(index, item);
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItem, elementData);
        }

        private void OnChangeQuantity(IAmmo inventoryItem, int index)
        {
            var elementData = new InventoryGroupElementData<IAmmo>(index, inventoryItem);
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItemCount, elementData);
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ResetDragState, null);
        }

        public void Dispose()
        {
            _ammoGroup.OnAddItem -= OnChangeItem;
            _ammoGroup.OnRemoveItem -= OnChangeItem;
            _ammoGroup.OnChangeQuantity -= OnChangeQuantity;
            OnThrowItem = null;
        }
    }
}
