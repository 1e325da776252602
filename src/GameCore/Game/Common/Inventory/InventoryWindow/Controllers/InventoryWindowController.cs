/*
 * Coordinates the inventory window. It receives the four group views from the window view through
 * binder events. Initialize then builds one logic object per inventory group (ammo, armor,
 * weapons, aid kits), binds each to its view and feeds it the matching inventory group. It
 * forwards each group's thrown item through OnThrowItem as the item's data. Open and close notices
 * from the view go to the single callback set by SubscribeWindowResult. The order is
 * BinderInitialize, then the view-set events, then Initialize; Close resets every group's drag
 * state before hiding, and Dispose undoes the subscriptions and disposes the group logics.
 */
using System;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using General.UiUtility;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Views;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class InventoryWindowController : IInventoryWindow
    {
        private readonly IUiUtility _uiUtility;

        /// <summary>
        /// The four group logic fields stay null until Initialize runs, and Dispose tests the ammo
        /// field to tell whether setup happened.
        /// </summary>
        private IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAmmo> _ammoGroupWindow;
        private IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IArmor> _armorGroupWindow;
        private IInventoryGroupWindowLogic<EInventoryGroupWindowLogicUnit, IAidKit> _aidKitsGroupWindow;
        private IInventoryGroupWeaponWindowLogic _weaponGroupWindow;
        /// <summary>
        /// The view fields are filled only by the Set...GroupView listeners, and Initialize hands
        /// them to the group logics.
        /// </summary>
        private InventoryGroupAmmoWindowView _ammoView;
        private InventoryGroupArmorWindowView _armorView;
        private InventoryGroupWeaponWindowView _weaponView;
        private InventoryGroupAidKitsWindowView _aidKitsView;

        private IBinder<EInventoryWindowLogicUnit> _binder;
        /// <summary>
        /// Only one window-result callback is kept, and SubscribeWindowResult replaces any earlier
        /// one.
        /// </summary>
        private Action<EInventoryWindowResult> _onWindowResult;

        public InventoryWindowController(IUiUtility uiUtility)
        {
            _uiUtility = uiUtility;
        }

        public event Action<IInventoryItemData> OnThrowItem;

        public void BinderInitialize(IBinder<EInventoryWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetBackpackGroupView, SetBackpackGroupView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetArmorGroupView, SetArmorGroupView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetWeaponGroupView, SetWeaponGroupView);
            _binder.AddListenerObject(EInventoryWindowLogicUnit.SetAidKitsGroupView, SetAidKitsGroupView);
            // Show and hide notices from the view become OnOpen and OnClose results, and they are
            // dropped if no callback was subscribed.
            _binder.AddListenerObject(EInventoryWindowLogicUnit.ShowInventoryFromView,
                o => { _onWindowResult?.Invoke(EInventoryWindowResult.OnOpen); });
            _binder.AddListenerObject(EInventoryWindowLogicUnit.HideInventoryFromView,
                o => { _onWindowResult?.Invoke(EInventoryWindowResult.OnClose); });
        }
        
        public void Initialize(IInventory inventory)
        {
            // Each call builds the group logics fresh, and their Bind calls use the view fields,
            // so the view-set events must already have arrived.
            _binder.InvokeEvent(EInventoryWindowLogicUnit.InitializeView, null);

            _ammoGroupWindow = new InventoryGroupAmmoWindowLogic();
            _armorGroupWindow = new InventoryGroupArmorWindowLogic();
            _weaponGroupWindow = new InventoryGroupWeaponWindowLogic();
            _aidKitsGroupWindow = new InventoryGroupAidKitsWindowLogic();
            
            _ammoGroupWindow.Bind(_ammoView);
            _armorGroupWindow.Bind(_armorView);
            _weaponGroupWindow.Bind(_weaponView);
            _aidKitsGroupWindow.Bind(_aidKitsView);
            
            _ammoGroupWindow.Initialize(inventory.Ammos);
            _armorGroupWindow.Initialize(inventory.Armor);
            _weaponGroupWindow.Initialize(inventory.Weapons);
            _aidKitsGroupWindow.Initialize(inventory.AidKits);
            
            // The group events carry IAmmo, IArmor and similar types, and one handler that takes
            // IInventoryItem serves all four.
            _ammoGroupWindow.OnThrowItem += OnThrowInventoryItem;
            _armorGroupWindow.OnThrowItem += OnThrowInventoryItem;
            _weaponGroupWindow.OnThrowItem += OnThrowInventoryItem;
            _aidKitsGroupWindow.OnThrowItem += OnThrowInventoryItem;
        }

        public void SubscribeWindowResult(Action<EInventoryWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        private void OnThrowInventoryItem(IInventoryItem item)
        {
            // Subscribers receive the item's Data rather than the item itself.
            OnThrowItem?.Invoke(item.Data);
        }

        private void SetBackpackGroupView(object someObject)
        {
            // The backpack view event carries the ammo group view, and a payload of any other type
            // makes this cast throw.
            _ammoView = (InventoryGroupAmmoWindowView)someObject;
            _ammoView.SetDependencies(_uiUtility);
        }

        private void SetArmorGroupView(object someObject)
        {
            _armorView = (InventoryGroupArmorWindowView)someObject;
            _armorView.SetDependencies(_uiUtility);
        }

        private void SetWeaponGroupView(object someObject)
        {
            _weaponView = (InventoryGroupWeaponWindowView)someObject;
            _weaponView.SetDependencies(_uiUtility);
        }

        private void SetAidKitsGroupView(object someObject)
        {
            _aidKitsView = (InventoryGroupAidKitsWindowView)someObject;
            _aidKitsView.SetDependencies(_uiUtility);
        }

        public void SetInventoryButtonState(bool state)
        {
            _binder.InvokeEvent(EInventoryWindowLogicUnit.SetInventoryButtonState, state);
        }

        public void Show()
        {
            _binder.InvokeEvent(EInventoryWindowLogicUnit.Show, null);
        }

        public void Close()
        {
            // Each group's drag state is reset before the Hide event is sent.
            _ammoGroupWindow.ResetDragState();
            _armorGroupWindow.ResetDragState();
            _weaponGroupWindow.ResetDragState();
            _aidKitsGroupWindow.ResetDragState();
            _binder.InvokeEvent(EInventoryWindowLogicUnit.Hide, null);
        }

        public void Dispose()
        {
            // If Initialize never ran there is nothing to undo, since Initialize sets all the
            // group logic fields together.
            if (_ammoGroupWindow == null)
                return;
            _ammoGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            _armorGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            _weaponGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            _aidKitsGroupWindow.OnThrowItem -= OnThrowInventoryItem;
            // Handlers are detached before the groups are disposed, and each group's Dispose then
            // detaches its own group-event subscriptions.
            _ammoGroupWindow.Dispose();
            _armorGroupWindow.Dispose();
            _weaponGroupWindow.Dispose();
            _aidKitsGroupWindow.Dispose();
            OnThrowItem = null;
            _onWindowResult = null;
        }
    }
}
