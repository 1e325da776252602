/*
 * Unity view for one entry in the skin shop. It holds the data the shop sorts and filters by,
 * namely currency type, sort id and skin name. It renders a localized name, an icon, a price and
 * buy or select buttons. The name is looked up through the translator with the key "SKIN_NAME_"
 * plus the given name. Retranslate re-applies the key when the language changes. Button callbacks
 * are replaced rather than added, so an entry can be rebound safely.
 */
using System;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace General.Shop.Skins.Views
{
    public class ShopSkinView : MonoBehaviour
    {
        private const string NameKeyPrefix = "SKIN_NAME_";

        [SerializeField] private Text _nameText;
        [SerializeField] private Image _iconImage;
        [SerializeField] private Image _priceImage;
        [SerializeField] private Text _priceText;
        [SerializeField] private Button _buyButton;
        [SerializeField] private Button _selectButton;
        [SerializeField] private GameObject _selectedMark;

        private ITranslator _translator;
        private string _nameKey;

        public ECurrencyType CurrencyType { get; private set; }
        public int SortId { get; private set; }
        public string SkinName { get; private set; }

        /// <summary>
        /// Reads and writes the buy button's interactable flag directly, so it can grey out the
        /// button without hiding it.
        /// </summary>
        public bool IsButtonBuyEnable
        {
            get => _buyButton.interactable;
            set => _buyButton.interactable = value;
        }

        public void SetTranslator(ITranslator translator)
        {
            // Setting the translator does not update the text. Call SetName or Retranslate
            // afterwards.
            _translator = translator;
        }

        public void SetName(string name)
        {
            // For example SetName("Knight") stores the key "SKIN_NAME_Knight" and translates it at
            // once.
            _nameKey = NameKeyPrefix + name;
            Retranslate();
        }

        public void Retranslate()
        {
            // Does nothing until both the translator and a name key are set, so the two setters
            // can be called in either order.
            if (_translator != null && _nameKey != null)
                _nameText.text = _translator.Get(_nameKey);
        }

        public void SetIcon(Sprite icon)
        {
            _iconImage.sprite = icon;
        }

        public void SetCurrencyType(ECurrencyType currencyType)
        {
            CurrencyType = currencyType;
        }

        public void SetSortId(int sortId)
        {
            SortId = sortId;
        }

        public void SetSkinName(string skinName)
        {
            SkinName = skinName;
        }

        public void SetIsBuyedState(bool isBuyed)
        {
            // Exactly one of the two buttons is active: buy for a skin that is not owned, select
            // for an owned skin.
            _buyButton.gameObject.SetActive(!isBuyed);
            _selectButton.gameObject.SetActive(isBuyed);
        }

        public void SetPriceImage(Sprite sprite)
        {
            _priceImage.sprite = sprite;
        }

        public void SetPriceText(string text)
        {
            _priceText.text = text;
        }

        public void SetBuyCallback(Action onBuy)
        {
            // Clears earlier runtime listeners so a repeated call replaces the callback instead of
            // firing several.
            _buyButton.onClick.RemoveAllListeners();
            _buyButton.onClick.AddListener(() => onBuy?.Invoke());
        }

        public void SetSelectCallback(Action onSelect)
        {
            _selectButton.onClick.RemoveAllListeners();
            // Same replacement rule as the buy callback.
            _selectButton.onClick.AddListener(() => onSelect?.Invoke());
        }

        public void SetSelectedState(bool state)
        {
            _selectedMark.SetActive(state);
            // The currently selected skin shows its mark and cannot be selected again.
            _selectButton.interactable = !state;
        }
    }
}
