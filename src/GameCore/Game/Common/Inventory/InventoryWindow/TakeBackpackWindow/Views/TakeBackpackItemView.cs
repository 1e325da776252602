/*
 * Shows one backpack item as a clickable row and tracks its selection state. A click toggles
 * between Normal and Selected and reports the new selection through the callback set by
 * SetOnItemSelectedChange; rows in Disabled or DisabledSelected ignore clicks. The row is pooled:
 * Initialize runs on each spawn, and Despawn undoes it by resetting state and listeners before
 * returning the object to the pool.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Pool.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Enums;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Views {
    public class TakeBackpackItemView : MonoBehaviour {
        private const string QuantityTextArmorKey = "QUANTITY_TEXT_ARMOR";
        private const string QuantityTextOtherKey = "QUANTITY_TEXT";

        [SerializeField] private Text _name;
        [SerializeField] private Image _icon;
        [SerializeField] private Text _quantityText;
        [SerializeField] private Text _quantityValueText;
        [SerializeField] private Button _selectItemButton;
        [SerializeField] private RectTransform _itemRectTransform;
        private IPoolWrapper _poolWrapper;
        private ITranslator _translator;
        /// <summary>
        /// The button color captured in Initialize, restored for the Normal and Disabled states.
        /// </summary>
        private Color _normalColor;
        private Action<TakeBackpackItemView, bool> _onItemSelected;


        public string Name { get; private set; }

        public EInventoryItemType Type { get; private set; }

        public EInventoryGroupBackpackItemState CurrentState { get; private set; }

        /// <summary>
        /// Runs on every spawn and sets CurrentState without repainting. The color read here is the
        /// button's current one; Despawn resets the row to Normal first, so a reused row records
        /// its normal color rather than the highlight.
        /// </summary>
        public void Initialize(IPoolWrapper poolWrapper, ITranslator translator) {
            _poolWrapper = poolWrapper;
            _translator = translator;
            _selectItemButton.onClick.AddListener(SelectItemButtonOnClick);
            CurrentState = EInventoryGroupBackpackItemState.Normal;
            _normalColor = _selectItemButton.image.color;
        }

        /// <summary>
        /// Only Normal and Selected toggle; any other state falls through both checks and the click
        /// does nothing.
        /// </summary>
        private void SelectItemButtonOnClick() {
            if (CurrentState == EInventoryGroupBackpackItemState.Normal) {
                SetState(EInventoryGroupBackpackItemState.Selected);
                _onItemSelected?.Invoke(this, true);
                return;
            }

            if (CurrentState == EInventoryGroupBackpackItemState.Selected) {
                SetState(EInventoryGroupBackpackItemState.Normal);
                _onItemSelected?.Invoke(this, false);
            }
        }

        /// <summary>
        /// Type is set before the text helpers run, since both choose their translation keys by it.
        /// </summary>
        public void SetData(IInventoryItemData itemData) {
            Name = itemData.Name;

            Type = itemData.ItemType;
            SetNameTextFromTranslator();

            SetQuantityTextFromTranslator();

            _icon.sprite = itemData.Icon;
            _quantityValueText.text = itemData.Quantity.ToString();
        }

        /// <summary>
        /// Aid kit and armor names are used as translation keys; other names are shown as given.
        /// </summary>
        private void SetNameTextFromTranslator() {
            if (Type == EInventoryItemType.AidKit || Type == EInventoryItemType.Armor) {
                _name.text = _translator.Get(Name);
            } else {
                _name.text = Name;
            }
        }

        /// <summary>
        /// Armor uses its own quantity label key; every other type shares one key.
        /// </summary>
        private void SetQuantityTextFromTranslator() {
            string quantityText;
            if (Type == EInventoryItemType.Armor) {
                quantityText = _translator.Get(QuantityTextArmorKey);
            } else {
                quantityText = _translator.Get(QuantityTextOtherKey);
            }

            _quantityText.text = quantityText;
        }

        public void SetOnItemSelectedChange(Action<TakeBackpackItemView, bool> onItemSelected) {
            _onItemSelected = onItemSelected;
        }

        /// <summary>
        /// Normal and Selected keep the button clickable and differ only in color; Disabled blocks
        /// clicks and shows the normal color.
        /// </summary>
        public void SetState(EInventoryGroupBackpackItemState state) {
            if (state == EInventoryGroupBackpackItemState.Normal) {
                _selectItemButton.interactable = true;
                _selectItemButton.image.color = _normalColor;
                CurrentState = EInventoryGroupBackpackItemState.Normal;
                return;
            }

            if (state == EInventoryGroupBackpackItemState.Selected) {
                _selectItemButton.interactable = true;
                _selectItemButton.image.color = new Color32(240, 201, 34, 255);
                CurrentState = EInventoryGroupBackpackItemState.Selected;
                return;
            }

            if (state == EInventoryGroupBackpackItemState.Disabled) {
                _selectItemButton.interactable = false;
                _selectItemButton.image.color = _normalColor;
                CurrentState = EInventoryGroupBackpackItemState.Disabled;
                return;
            }

            // Any other state, DisabledSelected included, gets the highlight color and leaves
            // interactable as it was.
            _selectItemButton.image.color = new Color32(240, 201, 34, 255);
            CurrentState = EInventoryGroupBackpackItemState.DisabledSelected;
        }

        /// <summary>
        /// Resets the row to Normal and drops the callback and all click listeners, so the next
        /// Initialize adds exactly one listener. It then returns the object to the pool.
        /// </summary>
        public void Despawn() {
            SetState(EInventoryGroupBackpackItemState.Normal);
            _onItemSelected = null;
            _selectItemButton.onClick.RemoveAllListeners();
            _poolWrapper.Despawn(gameObject);
        }
    }
}
