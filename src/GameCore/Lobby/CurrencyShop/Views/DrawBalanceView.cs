/*
 * Shows the soft and hard currency balances in two UI Text fields and keeps them in step with the
 * currency storage. Initialize subscribes to OnChange and then draws the current values, and
 * OnDestroy removes that subscription.
 */
using Engine.Extensions.CurrencyStorage.Interfaces;
using General.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.CurrencyShop.Views
{
    public class DrawBalanceView : MonoBehaviour
    {
        [SerializeField] private Text _softCurrencyCountText;
        [SerializeField] private Text _hardCurrencyCountText;

        private ICurrencyStorage<ECurrencyType> _currencyStorage;

        public void Initialize(ICurrencyStorage<ECurrencyType> currencyStorage)
        {
            _currencyStorage = currencyStorage;
            // The subscription is made before the first draw, and the storage is held so OnDestroy
            // can unsubscribe from it.
            _currencyStorage.OnChange += CurrencyChange;

            SetSoftCurrencyCount(currencyStorage.GetCurrency(ECurrencyType.Soft));
            SetHardCurrencyCount(currencyStorage.GetCurrency(ECurrencyType.Hard));
        }

        private void CurrencyChange(ECurrencyType currencyType, int value)
        {
            // Currency types other than Soft and Hard are ignored.
            switch (currencyType)
            {
                case ECurrencyType.Soft:
                    SetSoftCurrencyCount(value);
                    break;
                case ECurrencyType.Hard:
                    SetHardCurrencyCount(value);
                    break;
            }
        }

        private void SetSoftCurrencyCount(int value)
        {
            // A Text left unassigned in the inspector simply skips drawing that balance.
            if (_softCurrencyCountText != null)
            {
                // The custom pattern places a literal space before the last three digits, so 12345
                // shows as "12 345".
                _softCurrencyCountText.text = value.ToString("# ##0");
            }
        }
        
        private void SetHardCurrencyCount(int value)
        {
            if (_hardCurrencyCountText != null)
            {
                _hardCurrencyCountText.text = value.ToString("# ##0");
            }
        }

        private void OnDestroy()
        {
            // _currencyStorage is null if Initialize never ran, so there is nothing to remove.
            if (_currencyStorage != null)
            {
                _currencyStorage.OnChange -= CurrencyChange;
            }
        }
    }
}
