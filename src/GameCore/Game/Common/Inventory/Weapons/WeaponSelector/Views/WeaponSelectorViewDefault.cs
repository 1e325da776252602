/*
 * Shows the weapon slots of a selector in a fixed layout, reacting to binder events keyed by
 * EWeaponSelectorLogicUnit. Slot i of _elements always mirrors entry i of _weapons, with null
 * marking a free slot. Selection is shown by making the selected slot's button non-interactable
 * and the others clickable, instead of moving slots around. The current weapon's ammo goes to a
 * shared text and is copied to the selected slot. InitializeView must be handled first, because it
 * creates _weapons.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine.LBV;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Views
{
    /// <summary>
    /// Widgets of one slot; WeaponKey is a property, so Unity does not serialize it, and at runtime
    /// it holds the weapon's Name or null when the slot is empty.
    /// </summary>
    [Serializable]
    public class WeaponSelectorElement
    {
        public Button SelectButton;
        public Image WeaponIcon;
        public Text BulletCountText;
        public Image NoWeaponImage;
        public string WeaponKey { get; set; }
    }

    public class WeaponSelectorViewDefault : MonoBehaviour, IView<EWeaponSelectorLogicUnit>
    {
        [SerializeField]
        private WeaponSelectorElement[] _elements;
        [SerializeField]
        private Button _defaultWeaponButton;
        [SerializeField]
        private Text _currentWeaponBulletCountText;

        private WeaponSelectorElement _currentElement;
        private IList<IWeapon> _weapons;
        private IBinder<EWeaponSelectorLogicUnit> _binder;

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

            _defaultWeaponButton.onClick.AddListener(() 
                => _binder.InvokeEvent(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress));
        }

        /// <summary>
        /// Every slot starts empty and unclickable.
        /// </summary>
        private void Initialize(object someObject)
        {
            _weapons = new List<IWeapon>();
            for (var i = 0; i < _elements.Length; i++)
            {
                _weapons.Add(null);
            }

            foreach (var element in _elements)
            {
                SetElementEmptyState(element, true);
                element.SelectButton.interactable = false;
            }
        }

        private void AddWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            int index = _weapons.IndexOf(null);
            if (index == -1)
            {
                throw new Exception("Error. No free weapon slots in _weapons");
            }
            _weapons[index] = weapon;

            var element = _elements[index];
            element.WeaponKey = weapon.Name;
            element.WeaponIcon.sprite = weapon.Data.Icon;
            // Clicking notifies the logic and updates the view at once; RemoveWeapon removes this
            // listener.
            element.SelectButton.onClick.AddListener(() => 
            {
                _binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeaponFromView, weapon);
                SelectWeapon(weapon);
            });

            if (element != _currentElement)
            {
                element.SelectButton.interactable = true;
            }
            SetElementEmptyState(element, false);

            // Also fires after SetDefaultWeaponSelectState(true), which clears _currentElement.
            if (_currentElement == null)
            {
                SelectWeapon(weapon);
            }
        }

        private void RemoveWeapon(object someObject)
        {
            IWeapon weapon = (IWeapon)someObject;

            // Found with IndexOf, so the same instance that was added is expected.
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
            element.SelectButton.interactable = false;

            // _currentElement is cleared first; if no weapon remains, FirstOrDefault yields null,
            // SelectWeapon returns and nothing stays selected.
            if (element == _currentElement)
            {
                _currentElement = null;
                SelectWeapon(_weapons.FirstOrDefault(x => x != null));
            }
        }

        /// <summary>
        /// Here the per-slot bullet text is hidden together with the icon when the slot is empty.
        /// </summary>
        private void SetElementEmptyState(WeaponSelectorElement element, bool state)
        {
            element.NoWeaponImage.gameObject.SetActive(state);
            element.BulletCountText.gameObject.SetActive(!state);
            element.WeaponIcon.gameObject.SetActive(!state);
        }

        /// <summary>
        /// Match by Name; the matching slot becomes unclickable and every other occupied slot
        /// clickable. Null is ignored.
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
                int selectedWeaponID = _weapons.IndexOf(selectedWeapon);
                if (selectedWeapon != null)
                {
                    if (selectedWeapon.Name == weaponKey)
                    {
                        _currentElement = _elements[selectedWeaponID];
                        _currentElement.SelectButton.interactable = false;
                    }
                    else
                    {
                        _elements[selectedWeaponID].SelectButton.interactable = true;
                    }
                }
            }
        }

        /// <summary>
        /// true hides the shared ammo label, clears the selection and makes every occupied slot
        /// clickable; false only re-enables the button and label.
        /// </summary>
        private void SetDefaultWeaponSelectState(object someObject)
        {
            bool state = (bool)someObject;

            _defaultWeaponButton.interactable = !state;
            _currentWeaponBulletCountText.gameObject.SetActive(!state);

            if (state)
            {
                _currentElement = null;

                foreach (var element in _elements)
                {
                    if (element.WeaponKey != null)
                    {
                        element.SelectButton.interactable = state;
                    }
                }
            }
        }

        /// <summary>
        /// The shared label is always written; the selected slot gets a copy, skipped when nothing
        /// is selected.
        /// </summary>
        private void SetCurrentWeaponBulletCount(object someObject)
        {
            _currentWeaponBulletCountText.text = (string)someObject;
            if (_currentElement != null)
            {
                _currentElement.BulletCountText.text = _currentWeaponBulletCountText.text;
            }
        }

        private void SetWeaponBulletStrings(object someObject)
        {
            var bulletStrings = (IDictionary<IWeapon, string>)someObject;
            foreach (var pair in bulletStrings)
            {
                // Keys are matched to slots by Name; unmatched weapons are skipped.
                var element = _elements.FirstOrDefault(e => e.WeaponKey == pair.Key.Name);
                if (element != null)
                {
                    element.BulletCountText.text = pair.Value;
                }
            }
        }

        public void OnDestroy()
        {
            // Skips disposal if BinderInitialize never ran.
            if (_binder == null)
            {
                return;
            }
            _binder.Dispose();
        }
    }
}
