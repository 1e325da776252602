/*
 * Controls the bank tab of the shop, which sells soft currency through in-app purchases.
 * BinderInitialize must be called before Initialize and Show, since both send events through
 * _binder. Initialize spawns one pooled ShopIAPView per product from the data provider, fills it,
 * asks the IAP controller for its price and hands its Transform to the view through AttachView.
 * Buying, switching to skins and closing are reported to one subscriber through
 * EShopBankWindowResult. A successful purchase also credits currency, shows an award window and
 * sends analytics. The language-change subscription made in the constructor is removed in Dispose.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.GameStatistic.Enums;
using General.GameStatistic.Interfaces;
using General.Pool.Interfaces;
using General.Shop.Bank.Data;
using General.Shop.Bank.Enums;
using General.Shop.Bank.Interfaces;
using General.Shop.Bank.Views;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using System;
using System.Collections.Generic;
using Photon;
using UnityEngine;

namespace General.Shop.Bank.Controllers
{
    public class ShopBankController : IShopBankController
    {
        private const string ClickSoundName = "click";
        private const string IapViewName = "IAPElement";

        private readonly IAudioController _audioController;

        private readonly IShopIAPsDataProvider _shopIaPsDataProvider;
        private readonly IPoolWrapper _poolWrapper;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IIAPController _iapController;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly ITranslator _translator;
        private readonly IItemAwardWindowController _itemAwardWindowController;
        private readonly IGameStatisticStorage _gameStatistics;

        /// <summary>
        /// Views spawned by the last Initialize, kept so that language changes can refresh their
        /// text.
        /// </summary>
        private readonly IList<ShopIAPView> _iapViews;

        private IBinder<EShopBankLogicUnit> _binder;
        private Action<EShopBankWindowResult> _onWindowResult;

        public ShopBankController(IAudioController audioController,
            IIAPController iapController,
            IAnalyticsEvents analyticsEvents,
            IItemAwardWindowController itemAwardWindowController,
            ITranslator translator,
            IGameStatisticStorage gameStatistics,
            IPoolWrapper poolWrapper,
            ICurrencyStorage<ECurrencyType> currencyStorage,
            IShopIAPsDataProvider shopIaPsDataProvider)
        {
            _audioController = audioController;
            _shopIaPsDataProvider = shopIaPsDataProvider;
            _poolWrapper = poolWrapper;
            _currencyStorage = currencyStorage;
            _iapController = iapController;
            _analyticsEvents = analyticsEvents;
            _translator = translator;
            _itemAwardWindowController = itemAwardWindowController;
            _gameStatistics = gameStatistics;

            _iapViews = new List<ShopIAPView>();

            // Each instance subscribes once here, and Dispose must run to drop the subscription.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<EShopBankLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EShopBankLogicUnit.OpenSkinsButtonPressed, OpenSkinsButtonPressed);
            _binder.AddListenerObject(EShopBankLogicUnit.CloseButtonPressed, CloseButtonPressed);
        }

        public void Initialize()
        {
            // Only the list is cleared; views spawned by an earlier call are not despawned here.
            _iapViews.Clear();

            foreach (var shopIapData in _shopIaPsDataProvider.GetShopIAPDatas())
            {
                var iapObj = _poolWrapper.Spawn(IapViewName, Vector3.zero, Quaternion.identity);
                var iapView = iapObj.GetComponent<ShopIAPView>();

                _iapViews.Add(iapView);

                iapView.SetTranslator(_translator);
                iapView.SetIcon(shopIapData.Icon);
                iapView.SetAmountText(shopIapData.SoftAmount, shopIapData.Bonus);
                // The buy button stays disabled, with a placeholder price, until the store
                // answers.
                iapView.IsButtonBuyEnable = false;
                iapView.SetPriceText("-");

                // The price arrives in a callback. On failure the button stays disabled and a dash
                // is shown instead of a price.
                _iapController.GetPriceString(shopIapData.SKU, (result, price) =>
                {
                    iapView.IsButtonBuyEnable = result;
                    iapView.SetPriceText(result ? price : "–");
                });

                // foreach gives each iteration its own shopIapData, so each button buys its own
                // product.
                iapView.SetBuyCallback(() => PurchaseItem(shopIapData));

                _binder.InvokeEvent(EShopBankLogicUnit.AttachView, iapView.transform);
            }
        }

        public void SubscribeWindowResult(Action<EShopBankWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        private void PurchaseItem(ShopIAPData shopIapData)
        {
            // OnPurchaseProcess goes out before the store call, and OnPurchaseComplited goes out
            // in its callback whether or not the purchase succeeded. This way the subscriber sees
            // a matching end for each start.
            _onWindowResult?.Invoke(EShopBankWindowResult.OnPurchaseProcess);
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);

            _iapController.Purchase(shopIapData.SKU, purchaseResult =>
            {
                _onWindowResult?.Invoke(EShopBankWindowResult.OnPurchaseComplited);

                if (purchaseResult)
                {
                    // The "## ###" format groups thousands with a space, so 12500 shows as "12
                    // 500". The award window closes itself in its own callback, with a click
                    // sound.
                    _itemAwardWindowController.ShowCurrency(ECurrencyType.Soft, _translator.Get("REWARD"), shopIapData.SoftAmount.ToString("## ###"), _ =>
                    {
                        _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                        _itemAwardWindowController.Close();
                    });

                    // Currency is credited right after the award window is asked to show, without
                    // waiting for the window to close.
                    _currencyStorage.AddCurrency(ECurrencyType.Soft, shopIapData.SoftAmount);
                    _analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.BuySoft, string.Empty, ESoftCurrencyScreen.Shop, shopIapData.SoftAmount);
                    _gameStatistics.Increment(EStatisticType.PurchaseIAP);

                    // The transaction event is sent only if the store returns price details. A
                    // failure here does not undo the currency already credited.
                    _iapController.GetPriceIsoAndValue(shopIapData.SKU, (result, currency, price, transactionID) =>
                    {
                        if (result)
                        {
                            _analyticsEvents.SendEventTransaction(shopIapData.SKU, currency, price, transactionID);
                        }
                    });
                }
            });
        }

        private void OpenSkinsButtonPressed(object someObject)
        {
            _onWindowResult?.Invoke(EShopBankWindowResult.OnSkins);

            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _analyticsEvents.AnalyticsBankOpenController.FlipTab();
        }

        private void CloseButtonPressed(object someObject)
        {
            _onWindowResult?.Invoke(EShopBankWindowResult.OnClose);

            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            // Closing the bank sends a bank-open analytics event with MainScreen as its source.
            _analyticsEvents.SendEventBankOpen(EBankOpenSource.MainScreen);
        }

        private void OnLanguageChange()
        {
            foreach (var iapView in _iapViews)
            {
                iapView.UpdateTranslation();
            }
        }

        #region IShopBankController

        public void Show()
        {
            _binder.InvokeEvent(EShopBankLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(EShopBankLogicUnit.Close, null);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Clears the subscriber so that late purchase callbacks notify no one. The binder and the
        /// spawned views are left as they are.
        /// </summary>
        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
            _onWindowResult = null;
        }

        #endregion
    }
}
