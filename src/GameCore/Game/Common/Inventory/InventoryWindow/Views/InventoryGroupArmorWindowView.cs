/*
 * Shows the armor group of the inventory window as a fixed array of slot views and supports two
 * drag gestures: throwing an item out and swapping it with another slot. The logic drives the view
 * through binder commands. InitializeView creates the drag entity and empties all slots, SetItem
 * fills or clears one slot, and SetItemCount updates a slot's number. Dragging starts only on a
 * filled slot under the pointer. On release, the throw-out area wins. Otherwise the view reports a
 * Transpose from the dragged slot to the slot under the pointer, and the logic is left to send
 * back the new contents.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupArmorWindowView : MonoBehaviour, IView<EInventoryGroupWindowLogicUnit>, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform _throwOutItemArea;
        [SerializeField] private InventoryGroupElementView[] _elements;

        private DragEntityInventory _dragEntity;

        private General.UiUtility.IUiUtility _uiUtility;

        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItem, SetArmor);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItemCount, SetArmorCount);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.ResetDragState, ResetDragState);
        }

        public void SetDependencies(General.UiUtility.IUiUtility uiUtility)
        {
            _uiUtility = uiUtility;
        }

        /// <summary>
        /// Must run before any drag, since the drag handlers use _dragEntity without a null check.
        /// </summary>
        private void InitializeView(object someObject)
        {
            _dragEntity = new DragEntityInventory();
            foreach (var element in _elements) element.SetEmptyState(state: true);
        }

        /// <summary>
        /// Index chooses the slot and has to be within _elements. A null Item shows the empty
        /// placeholder; otherwise icon and Item.Quantity are set and the slot leaves its empty
        /// state.
        /// </summary>
        private void SetArmor(object someObject)
        {
            var armorData = someObject as InventoryGroupElementData<GameCore.Game.Common.Inventory.Armor.Interfaces.IArmor>;

            var element = _elements[armorData.Index];

            if (armorData.Item == null)
            {
                element.SetEmptyState(state: true);
                return;
            }

            element.SetItemSprite(armorData.Item.Data.Icon);
            element.SetCountText(armorData.Item.Quantity.ToString());
            element.SetEmptyState(state: false);
        }

        /// <summary>
        /// Hard cast and no null check on Item, so it is meant for slots that hold armor. Only the
        /// count text changes.
        /// </summary>
        private void SetArmorCount(object someObject)
        {
            var armorData = (InventoryGroupElementData<GameCore.Game.Common.Inventory.Armor.Interfaces.IArmor>)someObject;

            _elements[armorData.Index].SetCountText(armorData.Item.Quantity.ToString());
        }

        /// <summary>
        /// Filled slots under the press point are handed to the drag entity; a press on an empty
        /// slot starts no drag.
        /// </summary>
        public void OnBeginDrag(PointerEventData eventData)
        {
            foreach (var element in _elements)
            {
                if (_uiUtility.GetScreenCoordinates(element.GetRectTransform()).Contains(eventData.position) == false
                    || element.IsEmpty) continue;

                _dragEntity.Initialize(element);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag == false) return;

            _dragEntity.OnDrag(eventData);
        }

        /// <summary>
        /// Releasing over the throw-out area empties the dragged slot right away and sends
        /// RemoveItemFromView with its index. Any other release looks for a different slot under
        /// the pointer and sends a KeyValuePair of dragged index and target index. For example,
        /// dragging slot 0 onto slot 2 sends (0, 2). The view does not swap contents itself.
        /// Dropping on empty space or back on the dragged slot sends nothing.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag == false) return;

            var dragIndex = Array.IndexOf(_elements, _dragEntity.CurrentElement);
            if (_uiUtility.GetScreenCoordinates(_throwOutItemArea).Contains(eventData.position))
            {
                _dragEntity.CurrentElement.SetEmptyState(state: true);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.RemoveItemFromView, dragIndex);
            }
            else
            {
                foreach (var element in _elements)
                {
                    // Skips the dragged slot so that releasing over its own rectangle is not
                    // reported as a swap.
                    if (_dragEntity.CurrentElement == element) continue;

                    if(_uiUtility.GetScreenCoordinates(element.GetRectTransform()).Contains(eventData.position))
                    {
                        var elementIndex = Array.IndexOf(_elements, element);
                        _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.Transpose, new System.Collections.Generic.KeyValuePair<int, int>(dragIndex, elementIndex));
                    }
                }
            }

            // Ends the drag in every case, whichever event was sent.
            _dragEntity.OnEndDrag();
        }

        private void ResetDragState(object someObject)
        {
            // Ignores a reset that arrives before InitializeView has created the drag entity.
            if (_dragEntity == null) return;
            _dragEntity.OnEndDrag();
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
