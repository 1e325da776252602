/*
 * Shows the weapon group of the inventory window. Each slot displays a weapon's icon, name and
 * ammo as loaded/total. It uses its own command enum, separate from the other item groups.
 * InitializeView creates the drag entity and empties every slot. SetWeapon fills or clears one
 * slot, and UpdateWeaponsText refreshes the ammo text of all slots from an array. Drags start on a
 * filled slot. On release, the view reports either RemoveWeaponFromView for the throw-out area or
 * Transpose for a drop on another slot. Either way it then ends the drag.
 */
using System;
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryGroupWeaponWindowView : MonoBehaviour, IView<EInventoryGroupWeaponWindowLogicUnit>, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] private RectTransform _throwOutItemAreaRectTransform;
        [SerializeField] private InventoryGroupElementView[] _elements;

        private DragEntityInventory _dragEntity;

        private General.UiUtility.IUiUtility _uiUtility;

        private IBinder<EInventoryGroupWeaponWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWeaponWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.SetWeapon, SetWeapon);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.UpdateWeaponsText, UpdateWeaponsText);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.ResetDragState, ResetDragState);
        }

        public void SetDependencies(General.UiUtility.IUiUtility uiUtility)
        {
            _uiUtility = uiUtility;
        }

        private void InitializeView(object someObject)
        {
            _dragEntity = new DragEntityInventory();

            foreach (var element in _elements) element.SetEmptyState(state: true);
        }

        /// <summary>
        /// Index picks the slot and must be within _elements. A null Item shows the empty
        /// placeholder. Otherwise ammo text, icon and name are written first and the empty state is
        /// cleared last, so the slot appears with its content already in place.
        /// </summary>
        private void SetWeapon(object someObject)
        {
            var weaponData = someObject as InventoryGroupElementData<IWeapon>;

            var element = _elements[weaponData.Index];

            if (weaponData.Item == null)
            {
                element.SetEmptyState(state: true);

                return;
            }

            element.SetCountText(GetCountBulletString(weaponData.Item.WeaponMagazine));
            element.SetItemSprite(weaponData.Item.Data.Icon);
            element.SetNameText(weaponData.Item.Name);
            element.SetEmptyState(state: false);
        }

        /// <summary>
        /// Builds the count text from the magazine. For example, BulletCount 12 with
        /// TotalBulletCount 90 gives "12/90". Any total above 9999, such as 10000, gives "12/∞". A
        /// total of exactly 9999 still prints as a number.
        /// </summary>
        private string GetCountBulletString(IWeaponMagazine magazine)
        {
            var totalCountText = magazine.TotalBulletCount > 9999 ? "∞" : magazine.TotalBulletCount.ToString();
            
            return $"{magazine.BulletCount}/{totalCountText}";
        }

        /// <summary>
        /// The array index is the slot index, so weapons[i] updates _elements[i]. Null entries are
        /// skipped and keep their current text. The array must not be longer than _elements.
        /// </summary>
        private void UpdateWeaponsText(object someObject)
        {
            var weapons = someObject as IWeapon[];

            for (var i = 0; i < weapons.Length; i++)
            {
                if (weapons[i] != null) _elements[i].SetCountText(GetCountBulletString(weapons[i].WeaponMagazine));
            }
        }

        /// <summary>
        /// Hands a filled slot under the press point to the drag entity. Pressing an empty slot
        /// starts nothing, and the later callbacks return early.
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
        /// A drop on the throw-out area empties the slot at once and sends its index. A drop on
        /// another slot sends a KeyValuePair of dragged and target index; for example, slot 1
        /// dropped on slot 3 sends (1, 3). The logic then decides the new contents. A drop anywhere
        /// else sends nothing.
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            if (_dragEntity.InDrag == false) return;

            var dragIndex = Array.IndexOf(_elements, _dragEntity.CurrentElement);
            if (_uiUtility.GetScreenCoordinates(_throwOutItemAreaRectTransform).Contains(eventData.position))
            {
                _dragEntity.CurrentElement.SetEmptyState(state: true);
                _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.RemoveWeaponFromView, dragIndex);
            }
            else
            {
                foreach (var element in _elements)
                {
                    // Prevents a release over the dragged slot itself from being sent as a swap
                    // with itself.
                    if (_dragEntity.CurrentElement == element) continue;

                    if(_uiUtility.GetScreenCoordinates(element.GetRectTransform()).Contains(eventData.position))
                    {
                        var elementIndex = Array.IndexOf(_elements, element);
                        _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.Transpose, new System.Collections.Generic.KeyValuePair<int, int>(dragIndex, elementIndex));
                    }
                }
            }

            // Ends the drag after either branch, including drops that sent no event.
            _dragEntity.OnEndDrag();
        }

        private void ResetDragState(object someObject)
        {
            // Guards against a reset that arrives before InitializeView has created the drag
            // entity.
            if (_dragEntity == null) return;
            _dragEntity.OnEndDrag();
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
