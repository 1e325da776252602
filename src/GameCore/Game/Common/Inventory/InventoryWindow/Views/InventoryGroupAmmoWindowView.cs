/*
 * Shows the ammo group of the inventory window as a fixed array of slot views that the logic fills
 * by index through binder commands. InitializeView must come first, because it creates the drag
 * entity the drag handlers depend on and marks every slot empty. SetItem then fills or clears a
 * slot, while SetItemCount refreshes only its number. A drag starts on a filled slot under the
 * pointer. Releasing it over the throw-out area empties the slot locally and sends
 * RemoveItemFromView with the slot index. A release anywhere else only ends the drag.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using UnityEngine;
using UnityEngine.EventSystems;
using IUiUtility = General.UiUtility.IUiUtility;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupAmmoWindowView : MonoBehaviour, IView<EInventoryGroupWindowLogicUnit>, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform _throwOutItemAreaRectTransform;
        [SerializeField] private InventoryGroupElementView[] _elements;

        private DragEntityInventory _dragEntity;

        private IUiUtility _uiUtility;

        private IBinder<EInventoryGroupWindowLogicUnit> _binder;

        /// <summary>
        /// Each command maps to one private handler; ResetDragState lets the logic end a drag that
        /// the player has not finished.
        /// </summary>
        public void BinderInitialize(IBinder<EInventoryGroupWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItem, SetAmmo);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.SetItemCount, SetAmmoCount);
            _binder.AddListenerObject(EInventoryGroupWindowLogicUnit.ResetDragState, ResetDragState);
        }

        public void SetDependencies(IUiUtility uiUtility)
        {
            _uiUtility = uiUtility;
        }

        private void InitializeView(object someObject)
        {
            _dragEntity = new DragEntityInventory();

            foreach (var element in _elements) element.SetEmptyState(state: true);
        }

        /// <summary>
        /// Index selects the slot and must be within _elements. A null Item turns the slot back to
        /// its empty look. Otherwise icon and Data.Quantity are written before the empty state is
        /// cleared, so the slot shows current values as it appears.
        /// </summary>
        private void SetAmmo(object someObject)
        {
            var ammoData = someObject as InventoryGroupElementData<GameCore.Game.Common.Inventory.Ammo.Interfaces.IAmmo>;

            var element = _elements[ammoData.Index];

            if (ammoData.Item == null)
            {
                element.SetEmptyState(state: true);

                return;
            }

            element.SetItemSprite(ammoData.Item.Data.Icon);
            element.SetCountText(ammoData.Item.Data.Quantity.ToString());
            element.SetEmptyState(state: false);
        }

        /// <summary>
        /// Uses a hard cast and has no null branch, so it expects a filled slot. It only rewrites
        /// the count text, from Item.Quantity, and leaves the icon and empty state as they are.
        /// </summary>
        private void SetAmmoCount(object someObject)
        {
            var ammoData = (InventoryGroupElementData<GameCore.Game.Common.Inventory.Ammo.Interfaces.IAmmo>)someObject;

            _elements[ammoData.Index].SetCountText(ammoData.Item.Quantity.ToString());
        }

        /// <summary>
        /// Only a slot that contains the press point and is not empty is handed to the drag entity.
        /// Otherwise InDrag stays false and the later drag callbacks do nothing.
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

            // Taken before the drag is ended, while CurrentElement still names the dragged slot.
            var dragIndex = Array.IndexOf(_elements, _dragEntity.CurrentElement);
            if (_uiUtility.GetScreenCoordinates(_throwOutItemAreaRectTransform).Contains(eventData.position))
            {
                _dragEntity.CurrentElement.SetEmptyState(state: true);
                _binder.InvokeEvent(EInventoryGroupWindowLogicUnit.RemoveItemFromView, dragIndex);
            }

            // Ends the drag on both outcomes, so a drop away from the throw-out area leaves the
            // slot unchanged.
            _dragEntity.OnEndDrag();
        }

        private void ResetDragState(object someObject)
        {
            // Null until InitializeView runs, so a reset that comes earlier is ignored.
            if (_dragEntity == null) return;
            _dragEntity.OnEndDrag();
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
