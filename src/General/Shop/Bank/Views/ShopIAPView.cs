/*
 * One bank product row, showing an icon, an amount label, a price label and a buy button whose
 * click runs a single callback. SetTranslator must come before SetAmountText whenever the bonus is
 * positive, because the label then pulls translated words. UpdateTranslation rebuilds the label in
 * the current language.
 */
using Engine.PluginWrappers.Localization.Interfaces;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace General.Shop.Bank.Views
{
    public class ShopIAPView : MonoBehaviour
    {
        [SerializeField] private Text _amountText;
        [SerializeField] private Text _priceText;
        [SerializeField] private Image _iconImage;

        [SerializeField] private Button _buyButton;

        private ITranslator _translator;

        private int _amount;
        private int _bonus;
        private int _baseAmount;

        public bool IsButtonBuyEnable
        {
            get => _buyButton.interactable;
            set => _buyButton.interactable = value;
        }

        public void SetBuyCallback(Action onBuy)
        {
            // Old listeners are removed first, so a reused pooled row runs only the latest
            // callback.
            _buyButton.onClick.RemoveAllListeners();
            _buyButton.onClick.AddListener(onBuy.Invoke);
        }

        public void SetTranslator(ITranslator translator)
        {
            _translator = translator;
        }

        public void SetAmountText(int amount, int bonus)
        {
            _amount = amount;
            _bonus = bonus;
            // The amount already includes the bonus. For example, amount 12000 with bonus 2000
            // gives a base of 10000, shown as "10 000 + 2 000" followed by the translated FREE
            // word. A yellow line follows with the translated TOTAL word and "12 000!".
            _baseAmount = _amount - _bonus;

            UpdateText();
        }

        public void SetIcon(Sprite icon)
        {
            _iconImage.sprite = icon;
        }

        public void SetPriceText(string price)
        {
            _priceText.text = price;
        }

        public void SetBuyButtonEnable(bool enable)
        {
            _buyButton.interactable = enable;
        }

        public void UpdateTranslation()
        {
            UpdateText();
        }

        private void UpdateText()
        {
            if (_bonus > 0)
            {
                _amountText.text = string.Format(
                    "{0:## ###} + {1:## ###} {2}\n<color=yellow>{3} {4:## ###}!</color>",
                        _baseAmount, _bonus, _translator.Get("FREE"), _translator.Get("TOTAL"), _amount);
            }
            else
            {
                _amountText.text = string.Format(
                    "<color=yellow>{0:## ###}!</color>",
                        _amount);
            }
        }
    }
}
