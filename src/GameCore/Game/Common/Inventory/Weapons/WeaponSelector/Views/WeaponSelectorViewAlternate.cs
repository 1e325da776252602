/*
 * Mirrors a weapon inventory in a row of UI slots, driven entirely by events arriving through an
 * IBinder keyed by EWeaponSelectorLogicUnit. Position i in _weapons always corresponds to
 * _elements[i], so adding fills the first free slot and removing empties that slot. The selected
 * slot is moved under _transform and shows ammo, progress bar and reload area, while the other
 * occupied slots sit under _otherWeaponSlotsTransform without them. Selection is tracked in
 * _currentElement and is changed either by binder events or directly by slot clicks, which also
 * notify the logic side. InitializeView must be handled before any other event, because it creates
 * _weapons.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.LBV;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views
{
    public class WeaponSelectorViewAlternate : MonoBehaviour, IView<EWeaponSelectorLogicUnit>
    {
        /// <summary>
        /// Slot widgets in display order; their count fixes how many weapons the view can hold.
        /// </summary>
        [SerializeField]
        private WeaponSelectorAlternateElement[] _elements;
        [SerializeField]
        private Button _defaultWeaponButton;
        /// <summary>
        /// Parent of the selected slot; _otherWeaponSlotsTransform below is the parent of every
        /// other slot.
        /// </summary>
        [SerializeField]
        private Transform _transform;
        [SerializeField]
        private Transform _otherWeaponSlotsTransform;

        /// <summary>
        /// Slot of the selected weapon, or null when nothing is selected.
        /// </summary>
        private WeaponSelectorAlternateElement _currentElement;
        /// <summary>
        /// One entry per slot, null meaning free; sized in Initialize, so it is null until
        /// InitializeView has been handled.
        /// </summary>
        private IList<IWeapon> _weapons;
        /// <summary>
        /// Both blocks use one colour for every button state, so a slot's look does not change on
        /// hover or press; the lighter _disabledColorBlock marks empty and selected slots.
        /// </summary>
        private ColorBlock _normalColorBlock;
        private ColorBlock _disabledColorBlock;
        private IBinder<EWeaponSelectorLogicUnit> _binder;

        /// <summary>
        /// Must be called before the binder raises any of these events, otherwise they reach no
        /// handler.
        /// </summary>
        public void BinderInitialize(IBinder<EWeaponSelectorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.InitializeView, Initialize);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.AddWeapon, AddWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.RemoveWeapon, RemoveWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SelectWeapon, SelectWeapon);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState, SetDefaultWeaponSelectState);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount, SetCurrentWeaponBulletCount);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponBulletStrings, SetWeaponBulletStrings);
            _binder.AddListenerObject(EWeaponSelectorLogicUnit.SetWeaponsMagazineFullnessValues, SetWeaponsMagazineFullnessValues);

            _defaultWeaponButton.onClick.AddListener(() 
                => _binder.InvokeEvent(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress));
        }

        private void Initialize(object someObject)
        {
            // One null per element, so the list index doubles as the slot index.
            _weapons = new List<IWeapon>();
            for (var i = 0; i < _elements.Length; i++)
            {
                _weapons.Add(null);
            }

            _normalColorBlock = new ColorBlock();
            Color32 normalColor = new Color32(116, 116, 116, 212);
            _normalColorBlock.normalColor = normalColor;
            _normalColorBlock.disabledColor = normalColor;
            _normalColorBlock.highlightedColor = normalColor;
            _normalColorBlock.pressedColor = normalColor;
            _normalColorBlock.colorMultiplier = 1;

            _disabledColorBlock = new ColorBlock();
            Color32 disabledColor = new Color32(178, 178, 178, 212);
            _disabledColorBlock.normalColor = disabledColor;
            _disabledColorBlock.disabledColor = disabledColor;
            _disabledColorBlock.highlightedColor = disabledColor;
            _disabledColorBlock.pressedColor = disabledColor;
            _disabledColorBlock.colorMultiplier = 1;

            foreach (var element in _elements)
            {
                SetElementEmptyState(element, true);
                element.SelectButton.colors = _disabledColorBlock;
            }
        }

        private void AddWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            // First free slot wins: with slots [A, null, B] the weapon goes to index 1.
            int index = _weapons.IndexOf(null);
            if (index == -1)
            {
                throw new Exception("Error. No free weapon slots in _weapons");
            }
            _weapons[index] = weapon;

            var element = _elements[index];
            element.WeaponKey = weapon.Name;
            element.WeaponIcon.sprite = weapon.Data.Icon;
            // The closure captures this weapon; the view selects it immediately and also notifies
            // the logic. RemoveWeapon clears it with RemoveAllListeners.
            element.SelectButton.onClick.AddListener(() => 
            {
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeaponFromView, weapon);
                SelectWeapon(weapon);
            });

            // Non-selected slots show no bullet text or progress bar; only SetElementMainState
            // turns them on for the main slot.
            if (element != _currentElement)
            {
                element.SelectButton.colors = _normalColorBlock;
                element.BulletCountText.gameObject.SetActive(false);
                element.ProgressBar.SetActive(false);
            }
            SetElementEmptyState(element, false);

            // The first weapon added while nothing is selected becomes the selection.
            if (_currentElement == null)
            {
                SelectWeapon(weapon);
            }
        }

        private void RemoveWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            // Lookup uses IndexOf, so the same instance that was added must be passed, not just
            // one with an equal Name.
            int index = _weapons.IndexOf(weapon);
            if (index == -1)
            {
                throw new Exception("Error. No such weapon in _weapons");
            }

            _weapons[index] = null;

            var element = _elements[index];
            element.SelectButton.onClick.RemoveAllListeners();
            element.WeaponKey = null;
            SetElementEmptyState(element, true);
            element.SelectButton.colors = _disabledColorBlock;

            // With no weapons left the layout is reset: slot 0 returns under _transform and slot 1
            // under the other parent, so at least two elements are required here.
            if (_weapons.Count(w => w != null) == 0)
            {
                SetElementMainState(_elements[0], true);
                SetElementMainState(_elements[1], false);
                _elements[0].BulletCountText.gameObject.SetActive(false);
                _currentElement = null;
            }
            else if (element == _currentElement)
            {
                // _currentElement still points at the emptied slot, so SelectWeapon first moves it
                // back under _otherWeaponSlotsTransform. Example: [A, B, null] with A current,
                // remove A → B at index 1 becomes main.
                SelectWeapon(_weapons.FirstOrDefault(x => x != null));
            }
        }

        /// <summary>
        /// true shows the placeholder image; false shows weapon area and icon.
        /// </summary>
        private void SetElementEmptyState(WeaponSelectorAlternateElement element, bool state)
        {
            element.NoWeaponImage.gameObject.SetActive(state);
            element.WeaponArea.gameObject.SetActive(!state);
            element.WeaponIcon.gameObject.SetActive(!state);
        }

        /// <summary>
        /// SetAsFirstSibling puts the slot first in its new parent's child order; the extra widgets
        /// are visible only on the main slot.
        /// </summary>
        private void SetElementMainState(WeaponSelectorAlternateElement element, bool isMainElement)
        {
            if (isMainElement)
            {
                element.Transform.SetParent(_transform);
            }
            else
            {
                element.Transform.SetParent(_otherWeaponSlotsTransform);
            }
            element.Transform.SetAsFirstSibling();
            element.ProgressBar.SetActive(isMainElement);
            element.BulletCountText.gameObject.SetActive(isMainElement);
            element.ReloadTextArea.SetActive(isMainElement);
        }

        /// <summary>
        /// Matches by Name, not by reference; a null argument is ignored. The old main slot is
        /// demoted before the new one is promoted, so the previous main slot leaves _transform
        /// first.
        /// </summary>
        private void SelectWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;
            if (weapon == null)
            {
                return;
            }
            string weaponKey = weapon.Name;

            foreach (var selectedWeapon in _weapons)
            {
                // IndexOf gives the first position of that entry; null entries are skipped below.
                int selectedWeaponID = _weapons.IndexOf(selectedWeapon);
                if (selectedWeapon != null)
                {
                    if (selectedWeapon.Name == weaponKey)
                    {
                        if (_currentElement != null)
                        {
                            SetElementMainState(_currentElement, false);
                        }
                        _currentElement = _elements[selectedWeaponID];
                        _currentElement.SelectButton.colors = _disabledColorBlock;
                        SetElementMainState(_currentElement, true);
                    }
                    else
                    {
                        _elements[selectedWeaponID].SelectButton.colors = _normalColorBlock;
                    }
                }
            }
        }

        /// <summary>
        /// true disables the default-weapon button and recolours every occupied slot with the
        /// normal block while keeping _currentElement; false only re-enables the button.
        /// </summary>
        private void SetDefaultWeaponSelectState(object someObject)
        {
            bool state = (bool)someObject;

            _defaultWeaponButton.interactable = !state;

            if (state)
            {
                foreach (var element in _elements)
                {
                    if (element.WeaponKey != null)
                    {
                        element.SelectButton.colors = state ? _normalColorBlock : _disabledColorBlock;
                    }
                }
            }
        }

        /// <summary>
        /// Ignored while nothing is selected.
        /// </summary>
        private void SetCurrentWeaponBulletCount(object someObject)
        {
            if (_currentElement != null)
            {
               _currentElement.BulletCountText.text = (string)someObject;
            }
        }

        /// <summary>
        /// Dictionary keys are matched to slots by Name via WeaponKey; weapons without a slot are
        /// skipped.
        /// </summary>
        private void SetWeaponBulletStrings(object someObject)
        {
            var bulletStrings = (IDictionary<IWeapon, string>)someObject;
            foreach (var kvp in bulletStrings)
            {
                var element = _elements.FirstOrDefault(e => e.WeaponKey == kvp.Key.Name);
                if (element != null)
                {
                    element.BulletCountText.text = kvp.Value;
                }
            }
        }

        private void SetWeaponsMagazineFullnessValues(object someObject)
        {
            var values = (IDictionary<IWeapon, float>)someObject;
            foreach (var kvp in values)
            {
                var element = _elements.FirstOrDefault(e => e.WeaponKey == kvp.Key.Name);
                if (element != null)
                {
                    element.FillImage.fillAmount = kvp.Value;
                }
            }
            // Reload labels are then recomputed from each weapon's magazine, not from the passed
            // values.
            UpdateWeaponsReloadTextStates();
        }

        /// <summary>
        /// Each occupied slot is resolved by Name and its label is shown only when all three
        /// conditions below allow it.
        /// </summary>
        private void UpdateWeaponsReloadTextStates()
        {
            foreach (var weapon in _weapons)
            {
                if (weapon != null)
                {
                    var element = _elements.FirstOrDefault(e => e.WeaponKey == weapon.Name);
                    IWeaponMagazine weaponMagazine = weapon.WeaponMagazine;

                    bool isNotEmpty = weaponMagazine.TotalBulletCount != 0;
                    bool isNotFull = weaponMagazine.BulletCount != weaponMagazine.BulletCountInMagazine;
                    bool isReloading = weaponMagazine.BulletCount == weaponMagazine.TotalBulletCount && 
                        weaponMagazine.BulletCount < weaponMagazine.BulletCountInMagazine;

                    // Example: capacity 30, BulletCount 10, TotalBulletCount 50 → not empty, not
                    // full, 10 ≠ 50 so not reloading → shown. With TotalBulletCount 10 instead,
                    // isReloading is true → hidden.
                    if (isNotEmpty && isNotFull && !isReloading)
                    {
                        element.ReloadText.gameObject.SetActive(true);
                    }
                    else
                    {
                        element.ReloadText.gameObject.SetActive(false);
                    }
                }
            }
        }

        public void OnDestroy()
        {
            // _binder is null if BinderInitialize was never called.
            if (_binder == null)
            {
                return;
            }
            _binder.Dispose();
        }
    }
}
