/*
 * Controls the inventory window's root object and the button that opens it. It also hands its four
 * group views to the window logic. Button clicks are turned into ShowInventoryFromView or
 * HideInventoryFromView events. The logic answers with Show or Hide, which switch the inventory
 * object on or off.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Views
{
    public class InventoryWindowView : MonoBehaviour, IView<EInventoryWindowLogicUnit>
    {
        /// <summary>
        /// Although its type is the ammo group view, it is sent to the logic as the backpack group
        /// in InitializeView.
        /// </summary>
        public InventoryGroupAmmoWindowView InventoryGroupBackpackWindowView;
        public InventoryGroupArmorWindowView InventoryGroupArmorWindowView;
        public InventoryGroupWeaponWindowView InventoryGroupWeaponWindowView;
        public InventoryGroupAidKitsWindowView InventoryGroupAidKitsWindowView;

        [SerializeField] private Button _inventoryButton;
        [SerializeField] private Button _closeButton;
        [SerializeField] private Button _backgroundCloseButton;
        [SerializeField] private GameObject _inventoryObject;

        private IBinder<EInventoryWindowLogicUnit> _binder;

        /// <summary>
        /// Each call adds another set of click listeners to the three buttons, so it is meant to
        /// run once per binder. Both the close button and the background button send the same hide
        /// request.
        /// </summary>
        public void BinderInitialize(IBinder<EInventoryWindowLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EInventoryWindowLogicUnit.InitializeView, InitializeView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.Show, Show);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.Hide, Hide);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetInventoryButtonState, SetInventoryButtonState);
            
            _inventoryButton.onClick.AddListener(() => _binder.InvokeEvent(EInventoryWindowLogicUnit.ShowInventoryFromView, null));
            _closeButton.onClick.AddListener(() => _binder.InvokeEvent(EInventoryWindowLogicUnit.HideInventoryFromView, null));
            _backgroundCloseButton.onClick.AddListener(() => _binder.InvokeEvent(EInventoryWindowLogicUnit.HideInventoryFromView, null));
        }

        /// <summary>
        /// Sends each group view to the logic as its own event, so the logic can bind its group
        /// controllers to these views.
        /// </summary>
        private void InitializeView(object someObject)
        {
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetBackpackGroupView, InventoryGroupBackpackWindowView);
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetWeaponGroupView, InventoryGroupWeaponWindowView);
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetArmorGroupView, InventoryGroupArmorWindowView);
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetAidKitsGroupView, InventoryGroupAidKitsWindowView);
        }

        /// <summary>
        /// The view never opens itself on a click; it only does so when the logic sends Show in
        /// reply.
        /// </summary>
        private void Show(object someObject)
        {
            _inventoryObject.SetActive(true);
        }

        private void Hide(object someObject)
        {
            _inventoryObject.SetActive(false);
        }

        /// <summary>
        /// The payload is unboxed as bool, so the command must carry a bool; false hides the
        /// inventory button.
        /// </summary>
        private void SetInventoryButtonState(object someObject)
        {
            var state = (bool)someObject;

            _inventoryButton.gameObject.SetActive(state);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
