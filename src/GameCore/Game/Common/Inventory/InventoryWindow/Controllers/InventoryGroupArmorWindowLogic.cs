/*
 * Mirrors an armor group into its slot view, mostly one slot at a time. An add or remove resends
 * just the slot at the event's index, a quantity change sends that slot's count, and an order
 * change redraws every slot. The view can ask to drop the item in a slot, which is removed from
 * the group and passed on through OnThrowItem, or it can ask to swap two slots. BinderInitialize
 * must come first, because Initialize sends InitializeView and the first full redraw through the
 * binder.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class InventoryGroupArmorWindowLogic : IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IArmor>
    {
        private IInventoryGroupAdvanced<IArmor> _armorGroup;
        public event Action<IArmor> OnThrowItem;

        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.RemoveItemFromView, RemoveArmorFromView);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.Transpose, Transpose);
        }

        public void Initialize(IInventoryGroupAdvanced<IArmor> armorGroup)
        {
            _armorGroup = armorGroup;
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.InitializeView, null);
            _armorGroup.OnAddItem += OnAddItem;
            _armorGroup.OnRemoveItem += OnRemoveItem;
            _armorGroup.OnChangeOrder += OnChangeOrder;
            _armorGroup.OnChangeQuantity += OnChangeQuantity;
            UpdateView();
        }

        private void OnAddItem(IArmor item, int index)
        {
            SetElementView(index, item);
        }

        private void OnRemoveItem(IArmor item, int index)
        {
            SetElementView(index, null);
        }

        private void OnChangeOrder(int indexA, int indexB)
        {
            UpdateView();
        }

        private void OnChangeQuantity(IArmor inventoryItem, int index)
        {
            // A negative index is not a slot, so no count update is sent for it.
            if (index > -1)
            {
                var elementData = new InventoryGroupElementData<IArmor>(index, inventoryItem);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItemCount, elementData);
            }
        }

        private void RemoveArmorFromView(object someObject)
        {
            var index = (int)someObject;
            var item = _armorGroup.GetItem(index);
            if (_armorGroup.Remove(item) > -1) OnThrowItem?.Invoke(item);
        }

        private void Transpose(object someObject)
        {
            // The payload is a KeyValuePair of two slot indices. For example, Key 1 and Value 3
            // swap slots 1 and 3, and on success only those two slots are resent.
            var pair = (KeyValuePair<int, int>)someObject;
            if (_armorGroup.Transpose(pair.Key, pair.Value))
            {
                SetElementView(pair.Key, _armorGroup.GetItem(pair.Key));
                SetElementView(pair.Value, _armorGroup.GetItem(pair.Value));
            }
        }

        private void SetElementView(int index, IArmor item)
        {
            // This guards every slot update, so an event that reports index -1 leaves the view
            // unchanged.
            if (index > -1)
            {
                var elementData = new InventoryGroupElementData<IArmor>(index, item);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItem, elementData);
            }
        }

        private void UpdateView()
        {
            // The loop walks all MaxItemsCount slots, so each empty slot is resent with whatever
            // GetItem returns for it.
            for (int i = 0; i < _armorGroup.MaxItemsCount; i++)
            {
                SetElementView(i, _armorGroup.GetItem(i));
            }
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ResetDragState, null);
        }

        public void Dispose()
        {
            _armorGroup.OnChangeQuantity -= OnChangeQuantity;
            _armorGroup.OnAddItem -= OnAddItem;
            _armorGroup.OnRemoveItem -= OnRemoveItem;
            _armorGroup.OnChangeOrder -= OnChangeOrder;
            // This also drops any handler still attached to OnThrowItem.
            OnThrowItem = null;
        }
    }
}
