/*
 * Connects an aid-kit inventory group to its window view through a binder of events keyed by
 * EInventoryGroupWindowLogicUnit. BinderInitialize must run before Initialize, which raises
 * InitializeView, subscribes to the group's add and remove events to send per-slot SetItem
 * updates, and then draws the current contents. A RemoveItemFromView request from the view removes
 * that slot's kit from the group and raises OnThrowItem when the removal succeeds.
 */
using System;
using System.Collections.Generic;

using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class InventoryGroupAidKitsWindowLogic : IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAidKit>
    {
        private IInventoryGroupAdvanced<IAidKit> _aidKitsGroup;
        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public event Action<IAidKit> OnThrowItem;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;
            // The view sends the slot index boxed as an object.
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.RemoveItemFromView, RemoveAidKitFromView);
        }

        public void Initialize(IInventoryGroupAdvanced<IAidKit> aidKitsGroup)
        {
            _aidKitsGroup = aidKitsGroup;

            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.InitializeView, null);

            _aidKitsGroup.OnAddItem += (IAidKit item, int index) => SetElementView(index, item);
            // A removal sends a null item for that slot so the view shows it as empty.
            _aidKitsGroup.OnRemoveItem += (IAidKit item, int index) => SetElementView(index, null);

            UpdateView();
        }

        private void RemoveAidKitFromView(object someObject)
        {
            // The unboxing cast throws if the payload is not an int.
            int index = (int)someObject;
            IAidKit aidKit = _aidKitsGroup.GetItem(index);
            // A result above -1 is taken as a successful removal; only then are listeners told the
            // kit was thrown.
            if(_aidKitsGroup.Remove(aidKit) > -1)
            {
                OnThrowItem?.Invoke(aidKit);
            }
        }


        private void SetElementView(int index, IAidKit item)
        {
            // Negative indices are skipped, so items without a slot never reach the view.
            if (index > -1)
            {
                var data = new InventoryGroupElementData<IAidKit>(index, item);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.SetItem, data);
            }
        }


        private void UpdateView()
        {
            foreach (var item in _aidKitsGroup.GetContainsItems())
            {
                // Each contained item is drawn at the slot index the group reports for it.
                int index = _aidKitsGroup.GetIndexByItem(item);
                SetElementView(index, item);
            }
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.ResetDragState, null);
        }

        public void Dispose()
        {
            // Clears only this class's listeners; the handlers added to the group in Initialize
            // stay attached.
            OnThrowItem = null;
        }
    }
}
