/*
 * Binds a weapon group to its slot view and watches each weapon's magazine so the view's weapon
 * text stays current. Initialize subscribes to the bullet and ammo events of every weapon already
 * in the group. OnAddItem and OnRemoveItem attach and detach those handlers as weapons come and
 * go, and each updates the one affected slot. Any magazine change rebuilds the list of equipped
 * weapons and sends it whole. The view can request a slot swap, which redraws all slots, or a
 * removal, which is reported through OnThrowItem.
 */
using System;
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Datas;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Controllers
{
    public class InventoryGroupWeaponWindowLogic : IInventoryGroupWeaponWindowLogic
    {
        private IInventoryWeaponGroup _weaponsGroup;
        public event Action<IWeapon> OnThrowItem;

        private IBinder<EInventoryGroupWeaponWindowLogicUnit> _binder;

        public void BinderInitialize(IBinder<EInventoryGroupWeaponWindowLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.RemoveWeaponFromView, RemoveWeaponFromView);
            _binder.AddListenerObject(EInventoryGroupWeaponWindowLogicUnit.Transpose, Transpose);
        }

        public void Initialize(IInventoryWeaponGroup weaponsGroup)
        {
            _weaponsGroup = weaponsGroup;
            _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.InitializeView, null);
            for (int i = 0; i < _weaponsGroup.MaxItemsCount; i++)
            {
                var weapon = _weaponsGroup.GetItem(i);
                // An empty slot has no magazine to watch, so it is skipped.
                if (weapon == null) continue;
                weapon.WeaponMagazine.OnChangeBullet += UpdateWeaponsText;
                weapon.WeaponMagazine.OnChangeAmmo += UpdateWeaponsText;
            }
            _weaponsGroup.OnAddItem += OnAddItem;
            _weaponsGroup.OnRemoveItem += OnRemoveItem;
            UpdateViews();
        }

        private void OnAddItem(IWeapon weapon, int index)
        {
            weapon.WeaponMagazine.OnChangeBullet += UpdateWeaponsText;
            weapon.WeaponMagazine.OnChangeAmmo += UpdateWeaponsText;
            SetElementView(index, weapon);
        }

        private void OnRemoveItem(IWeapon weapon, int index)
        {
            weapon.WeaponMagazine.OnChangeBullet -= UpdateWeaponsText;
            weapon.WeaponMagazine.OnChangeAmmo -= UpdateWeaponsText;
            SetElementView(index, null);
        }

        private void Transpose(object someObject)
        {
            var pair = (KeyValuePair<int, int>)someObject;
            // The payload is a KeyValuePair of the two slot indices to swap, and a successful swap
            // redraws every slot rather than just the pair.
            if (_weaponsGroup.Transpose(pair.Key, pair.Value)) UpdateViews();
        }

        private void SetElementView(int index, IWeapon weapon)
        {
            if (index > -1)
            {
                var elementData = new InventoryGroupElementData<IWeapon>(index, weapon);
                _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.SetWeapon, elementData);
            }
        }

        private void RemoveWeaponFromView(object someObject)
        {
            var index = (int)someObject;
            var item = _weaponsGroup.GetItem(index);
            // Remove returns -1 when nothing was removed, so the throw event fires only for a real
            // removal.
            if (_weaponsGroup.Remove(item) > -1) OnThrowItem?.Invoke(item);
        }

        private void UpdateViews()
        {
            for (int i = 0; i < _weaponsGroup.MaxItemsCount; i++)
            {
                SetElementView(i, _weaponsGroup.GetItem(i));
            }
        }

        private void UpdateWeaponsText()
        {
            // The array has one entry per equip position, not one per slot. For example, with
            // MaxEquipItemsCount 2 the view receives GetEquipByIndex(0) and GetEquipByIndex(1), in
            // that order.
            var items = new IWeapon[_weaponsGroup.MaxEquipItemsCount];
            for (var i = 0; i < items.Length; i++)
            {
                items[i] = _weaponsGroup.GetEquipByIndex(i);
            }

            // A change in any one magazine resends text data for all equipped weapons, not only
            // for the weapon that changed.
            _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.UpdateWeaponsText, items);
        }

        public void ResetDragState()
        {
            _binder.InvokeEvent(EInventoryGroupWeaponWindowLogicUnit.ResetDragState, null);
        }

        public void Dispose()
        {
            _weaponsGroup.OnAddItem -= OnAddItem;
            _weaponsGroup.OnRemoveItem -= OnRemoveItem;
            OnThrowItem = null;
        }
    }
}
