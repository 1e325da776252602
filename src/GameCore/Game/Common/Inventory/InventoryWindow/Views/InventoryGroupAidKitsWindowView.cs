/*
 * Shows the aid kit group of the inventory window as a fixed array of slot views and lets the
 * player drag a filled slot onto a throw-out area. Commands arrive from the binder as boxed
 * objects. InitializeView has to run before any drag, because it creates the drag entity that all
 * three drag handlers read. SetItem then fills or clears one slot by index. Unity's drag callbacks
 * start a drag on a filled slot under the pointer and move it. On release they either empty the
 * slot and report RemoveItemFromView with its index, or simply end the drag.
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
    public class InventoryGroupAidKitsWindowView : MonoBehaviour, IView<EInventoryGroupWindowLogicUnit>, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform _throwOutItemAreaRectTransform;
        [SerializeField] private InventoryGroupElementView[] _elements;

        private DragEntityInventory _dragEntity;

        private General.UiUtility.IUiUtility _uiUtility;

        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        /// <summary>
        /// Keeps the binder both to receive the three commands and to send drag results back;
        /// OnDestroy disposes it.
        /// </summary>
        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItem, SetAidKit);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.ResetDragState, ResetDragState);
        }

        public void SetDependencies(General.UiUtility.IUiUtility uiUtility)
        {
            _uiUtility = uiUtility;
        }

        /// <summary>
        /// Creates a new drag entity and marks every slot empty, so any slot that no later SetItem
        /// fills keeps its placeholder image.
        /// </summary>
        private void InitializeView(object someObject)
        {
            _dragEntity = new DragEntityInventory();

            foreach (var element in _elements) element.SetEmptyState(state: true);
        }

        /// <summary>
        /// Expects InventoryGroupElementData of IAidKit, whose Index must lie inside _elements. A
        /// null Item clears that slot. Otherwise the slot gets the icon, and its count text shows
        /// the kit's RestoredHp value.
        /// </summary>
        private void SetAidKit(object someObject)
        {
            var aidKitData = someObject as InventoryGroupElementData<GameCore.Game.Common.Inventory.AidKits.Interfaces.IAidKit>;

            var element = _elements[aidKitData.Index];

            if (aidKitData.Item == null)
            {
                element.SetEmptyState(state: true);

                return;
            }

            element.SetItemSprite(aidKitData.Item.Data.Icon);
            element.SetCountText(aidKitData.Item.AidKitData.RestoredHp.ToString());
            element.SetEmptyState(state: false);
        }

        /// <summary>
        /// Tests each slot's screen rectangle against the press position and passes a filled slot
        /// under the pointer to the drag entity. A press on an empty slot or on no slot leaves
        /// InDrag false, so OnDrag and OnEndDrag return at once.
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

        public void OnEndDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag == false) return;

            // The index is read while the drag is still active, so the logic learns which slot was
            // thrown out.
            var dragIndex = Array.IndexOf(_elements, _dragEntity.CurrentElement);
            if (_uiUtility.GetScreenCoordinates(_throwOutItemAreaRectTransform).Contains(eventData.position))
            {
                _dragEntity.CurrentElement.SetEmptyState(state: true);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.RemoveItemFromView, dragIndex);
            }

            // Runs after both outcomes, so a drop outside the throw-out area ends the drag and
            // leaves the slot filled.
            _dragEntity.OnEndDrag();
        }

        private void ResetDragState(object someObject)
        {
            // Lets the logic reset before InitializeView has created the drag entity without a
            // null dereference.
            if (_dragEntity == null) return;
            _dragEntity.OnEndDrag();
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
