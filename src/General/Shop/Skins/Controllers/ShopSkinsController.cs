/*
 * Drives the skin shop window. It builds one pooled view and one avatar model for each skin data
 * entry, wires each view's buy and select buttons, and reports window outcomes (bank, close,
 * purchase in progress or completed) through one subscribed callback. Purchases are routed by
 * currency type through a dictionary of buy handlers, and price labels through a dictionary of
 * price-text behaviors. Ownership and ad-watch progress live in the skin storage, while the chosen
 * skin name is saved to shared data and mirrored on the avatar controller. BinderInitialize must
 * run before Initialize, because view creation raises binder events; Show starts a polling
 * coroutine that Close stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.LBV.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.GameStatistic.Enums;
using General.GameStatistic.Interfaces;
using General.Pool.Interfaces;
using General.Shop.Skins.Controllers.Behaviors;
using General.Shop.Skins.Controllers.Behaviors.Interfaces;
using General.Shop.Skins.Enums;
using General.Shop.Skins.Interfaces;
using General.Shop.Skins.Views;
using General.ShopSkinsDataProvider.Data;
using General.ShopSkinsDataProvider.Interfaces;
using General.SkinAvatarController.Interfaces;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using GameCore.Lobby.ItemAwardWindow.Interfaces;
using GameCore.Lobby.Shop.Skins.Enums;
using GameCore.Shared;
using UnityEngine;

namespace General.Shop.Skins.Controllers
{
    public class ShopSkinsController : IShopSkinsController
    {
        /// <summary>
        /// Pool key used to spawn every skin view.
        /// </summary>
        private const string ShopSkinViewName = "SkinElement";
        private const string ClickSoundName = "click";
        /// <summary>
        /// Seconds between rewarded-ad readiness polls in MonitorAdReady; the WaitForSeconds built
        /// from it is reused on every iteration.
        /// </summary>
        private const float TimeRefreshAdsState = 2f;
        
        private readonly IShowVideo _showVideoController;
        private readonly IGameStatisticStorage _gameStatistics;
        private readonly IAudioController _audioController;
        private readonly IShopSkinsDataProvider _shopSkinsDataProvider;
        private readonly IPoolWrapper _poolWrapper;
        private readonly SharedData _sharedData;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;
        private readonly IShopSkinsStorage _shopSkinsStorage;
        private readonly IAds _adsController;
        private readonly IUnityAPI _unityAPI;
        private readonly IIAPController _iapController;
        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly IItemAwardWindowController _awardWindowController;
        private readonly IIconsDataProvider _iconsDataProvider;
        private readonly ITranslator _translator;

        /// <summary>
        /// Buy handler per currency type, looked up by each view's buy callback when it is clicked;
        /// Soft, IAP and Ad are mapped here, while Hard appears only among the price-text
        /// behaviors.
        /// </summary>
        private readonly IDictionary<ECurrencyType, Action<ShopSkinData, ShopSkinView>> _buyActions;
        /// <summary>
        /// Soft, IAP and Hard share one DefaultViewPriceText instance; Ad uses a behavior that
        /// reads watch progress from the skin storage.
        /// </summary>
        private readonly IDictionary<ECurrencyType, IGetViewPriceText> _getPriceTextBehaviors;
        
        /// <summary>
        /// Holds a single subscriber, since SubscribeWindowResult replaces any earlier one; every
        /// invoke is null-conditional, so results raised before subscription are dropped.
        /// </summary>
        private Action<EShopSkinsWindowResult> _onWindowResult;
        private IBinder<EShopSkinsLogicUnit> _binder;

        private IDictionary<string, GameObject> _skinModels;
        /// <summary>
        /// Keyed by skin name; filled by CreateViews and read when selecting, retranslating,
        /// marking purchases and toggling ad buy buttons.
        /// </summary>
        private IDictionary<string, ShopSkinView> _skinViews;
        /// <summary>
        /// Deferred LINQ filter over the provider's skin data, so the Ad-currency selection is
        /// reapplied each time MonitorAdReady enumerates it.
        /// </summary>
        private IEnumerable<ShopSkinData> _adSkinsData;

        /// <summary>
        /// Kept so that Close stops the same enumerator instance that Show started.
        /// </summary>
        private IEnumerator _coroutineMonitor;

        private ISkinAvatarController _skinAvatarController;
        private ShopSkinData _firstSkinData;

        public ShopSkinsController(
            ICurrencyStorage<ECurrencyType> currencyStorage,
            IItemAwardWindowController awardWindowController, 
            IShopSkinsDataProvider shopSkinsDataProvider,
            IPoolWrapper poolWrapper, 
            IGameStatisticStorage gameStatistics,
            IUnityAPI unityAPI, 
            IIAPController iapController, 
            IAudioController audioController,
            IIconsDataProvider iconsDataProvider, 
            ITranslator translator,
            IShopSkinsStorage shopSkinsStorage,
            IShowVideo showVideoController, 
            SharedData sharedData,
            IAds adsController, 
            IAnalyticsEvents analyticsEvents)
        {
            _adsController = adsController;
            _analyticsEvents = analyticsEvents;
            _audioController = audioController;
            _awardWindowController = awardWindowController;
            _currencyStorage = currencyStorage;
            _iapController = iapController;
            _iconsDataProvider = iconsDataProvider;
            _poolWrapper = poolWrapper;
            _sharedData = sharedData;
            _shopSkinsDataProvider = shopSkinsDataProvider;
            _shopSkinsStorage = shopSkinsStorage;
            _translator = translator;
            _unityAPI = unityAPI;
            _showVideoController = showVideoController;
            _gameStatistics = gameStatistics;
            
            _buyActions = new Dictionary<ECurrencyType, Action<ShopSkinData, ShopSkinView>>
            {
                { ECurrencyType.Soft, BuySoftSkin },
                { ECurrencyType.IAP, BuyIapSkin },
                { ECurrencyType.Ad, BuyAdSkin }
            };
            var defBehav = new DefaultViewPriceText(_currencyStorage);
            _getPriceTextBehaviors = new Dictionary<ECurrencyType, IGetViewPriceText>
            {
                { ECurrencyType.Soft, defBehav },
                { ECurrencyType.IAP, defBehav },
                { ECurrencyType.Hard, defBehav },
                { ECurrencyType.Ad, new AdViewPriceText(_shopSkinsStorage) }
            };
            
            // Removed again in Dispose; the handler retranslates every created view.
            _translator.OnLanguageChange += OnLanguageChange;
        }

        /// <summary>
        /// Routes the window's bank, close and restore button events to the handlers below. It must
        /// come before Initialize, because CreateSkinView raises AttachSkinView through this
        /// binder.
        /// </summary>
        public void BinderInitialize(IBinder<EShopSkinsLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EShopSkinsLogicUnit.OpenBankButtonPressed, OpenBankButtonPressed);
            _binder.AddListenerObject(EShopSkinsLogicUnit.CloseButtonPressed, CloseButtonPressed);
            _binder.AddListenerObject(EShopSkinsLogicUnit.RestorePurchasesPressed, RestorePurchasesPressed);
        }

        /// <summary>
        /// The avatar controller must be set before CreateViews, which adds a model per skin, and
        /// the views must exist before SelectCurrentSkin marks the saved skin.
        /// </summary>
        public void Initialize(ISkinAvatarController skinAvatarController)
        {
            _skinAvatarController = skinAvatarController;
            CreateViews();
            SelectCurrentSkin(_sharedData.SkinName);
        }

        public void SubscribeWindowResult(Action<EShopSkinsWindowResult> onWindowResult)
        {
            _onWindowResult = onWindowResult;
        }

        private void CreateViews()
        {
            _skinViews = new Dictionary<string, ShopSkinView>();
            var shopSkinDatas = _shopSkinsDataProvider.GetShopSkinDatas();
            // Views are spawned in ascending SortId, so the binder receives them in that order;
            // for example, SortIds 2, 0 and 1 attach as 0, 1, 2.
            foreach (var skin in shopSkinDatas.OrderBy(s => s.SortId))
            {
                CreateSkinView(skin);
                CreateSkinModel(skin);
                SetPurchaseAction(skin);
            }
            _adSkinsData = shopSkinDatas.Where(x => x.CurrencyType == ECurrencyType.Ad);
        }

        /// <summary>
        /// Reorders view siblings so that views of the given currency come first and the rest
        /// follow, each group sorted by SortId. For example, with Ad chosen, the Ad views take
        /// indices 0 to n-1. A skin pinned earlier by SetAsFirstSkin is then moved back to index 0.
        /// </summary>
        [Obsolete]
        public void SortByCurrencyType(ECurrencyType currencyType)
        {
            if (_skinViews == null) return;
            var sortId = 0;
            var views = _skinViews.Values;
            var viewsExist = views.Where(s => s.CurrencyType == currencyType).OrderBy(s => s.SortId);
            var viewsOthers = views.Where(s => s.CurrencyType != currencyType).OrderBy(s => s.SortId);
            foreach (var skinView in viewsExist.Concat(viewsOthers))
            {
                skinView.transform.SetSiblingIndex(sortId);
                sortId++;
            }

            if (_firstSkinData != null)
                SetAsFirstSkin(_firstSkinData);
        }

        [Obsolete]
        public void SetAsFirstSkin(ShopSkinData skinData)
        {
            if (_skinViews == null) return;

            _firstSkinData = skinData;
            var skin = _skinViews.Values.FirstOrDefault(s => s.SkinName == _firstSkinData.Name);
            if (skin != null)
            {
                skin.transform.SetSiblingIndex(0);
                skin.SetPriceText(_getPriceTextBehaviors[_firstSkinData.CurrencyType].GetPriceText(_firstSkinData));
            }
        }

        private void CreateSkinModel(ShopSkinData skinData)
        {
            _skinAvatarController.AddPlayerModel(skinData);
        }

        private void CreateSkinView(ShopSkinData skinData)
        {
            // Spawned at the origin with no parent; the AttachSkinView event at the end hands the
            // transform to the binder's listener.
            var skinViewGo = _poolWrapper.Spawn(ShopSkinViewName, Vector3.zero, Quaternion.identity, null);
            var skinView = skinViewGo.GetComponent<ShopSkinView>();
            skinView.SetTranslator(_translator);
            skinView.SetName(skinData.Name);
            skinView.SetIcon(skinData.Icon);
            skinView.SetCurrencyType(skinData.CurrencyType);
            skinView.SetSortId(skinData.SortId);
            skinView.SetSkinName(skinData.Name);
            // Default skins always show as owned, even when they are absent from storage.
            skinView.SetIsBuyedState(skinData.IsDefault || _shopSkinsStorage.SkinThereIs(skinData.Name));

            // IAP prices arrive asynchronously, so the buy button stays disabled and a placeholder
            // dash is shown until the store answers.
            if (skinData.CurrencyType == ECurrencyType.IAP)
            {
                skinView.IsButtonBuyEnable = false;
                skinView.SetPriceImage(_iconsDataProvider.GetCurrencySprite(skinData.CurrencyType));
                skinView.SetPriceText("-");
                // On a failed lookup, the button stays disabled and the label keeps a dash.
                _iapController.GetPriceString(skinData.SKU, (result, price) =>
                {                    
                    skinView.IsButtonBuyEnable = result;
                    skinView.SetPriceText(result ? price : "–");
                });
            }
            else
            {
                skinView.SetPriceImage(_iconsDataProvider.GetCurrencySprite(skinData.CurrencyType));
                skinView.SetPriceText(_getPriceTextBehaviors[skinData.CurrencyType].GetPriceText(skinData));
            }
            
            // The handler is chosen by currency type when the button is clicked, not when the view
            // is created.
            skinView.SetBuyCallback(() => {
                _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                _buyActions[skinData.CurrencyType](skinData, skinView);
            });
            skinView.SetSelectCallback(() => {
                _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                SelectCurrentSkin(skinData.Name);
            });

            // A later skin with the same name overwrites the earlier entry.
            _skinViews[skinData.Name] = skinView;
            _binder.InvokeEvent(EShopSkinsLogicUnit.AttachSkinView, skinView.transform);
        }

        private void SetPurchaseAction(ShopSkinData skinData)
        {
            _iapController.RegisterPurchase(skinData);
            // When this delegate is invoked, the view is marked as bought, and a transaction
            // analytics event is sent only if the store returns price data for the SKU.
            skinData.Purchase = () =>
            {
                _skinViews[skinData.Name].SetIsBuyedState(true);
                _iapController.GetPriceIsoAndValue(skinData.SKU, (isExist, currency, price, transactionID) =>
                {
                    if (isExist)
                        _analyticsEvents.SendEventTransaction(skinData.SKU, currency, price, transactionID);
                });
            };
        }

        private void BuySoftSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            // When the player cannot afford the skin, nothing is spent and the window asks to open
            // the bank instead.
            if (_currencyStorage.HaveCurrencyForCost(skinData))
            {
                _currencyStorage.SpendCurrency(skinData);
	            // The amount is sent negated, so a skin costing 500 is reported as -500.
	            _analyticsEvents.SendEventSoftCurrency(ESoftCurrencyCategory.BuyItem, 
		            skinData.Name, ESoftCurrencyScreen.Shop, -skinData.CurrencyValue);
                _shopSkinsStorage.AddSkin(skinData.Name);
                _shopSkinsStorage.Save();
                skinView.SetIsBuyedState(true);
                ShowSkinItemAwardWindow(skinData);
            }
            else
            {
                _onWindowResult?.Invoke(EShopSkinsWindowResult.OnBank);
            }
        }

        private void BuyIapSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            // OnPurchaseProcess is raised first, and OnPurchaseComplited follows whatever the
            // result; the statistic and the award window happen only on success.
            _onWindowResult?.Invoke(EShopSkinsWindowResult.OnPurchaseProcess);
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _iapController.Purchase(skinData.SKU, result =>
            {
                _onWindowResult?.Invoke(EShopSkinsWindowResult.OnPurchaseComplited);
                if (!result)
                    return;
                
                _gameStatistics.Increment(EStatisticType.PurchaseIAP);
                ShowSkinItemAwardWindow(skinData);
            });
        }

        private void BuyAdSkin(ShopSkinData skinData, ShopSkinView skinView)
        {
            // The video controller is preferred, and rewarded ads are the fallback; when neither
            // is ready, the click does nothing. The video path grants progress on every completion
            // callback.
            if (_showVideoController.IsReady)
            {
                _showVideoController.Show(clickDownload =>
                {
                    RewardComplitedView(skinData, skinView);
                    _gameStatistics.Increment(EStatisticType.AdsWatch);
                    _analyticsEvents.SendEventCustomVideo(EVideoAdsWatchPlacement.MainScreen, clickDownload);
                });
            }
            else if (_adsController.IsReadyRewarded)
            {
                _adsController.ShowRewarded(result =>
                {
                    // Only a Finished result grants progress, but the watch analytics event is
                    // sent for every result.
                    if (result == EShowResult.Finished)
                    {
                        RewardComplitedView(skinData, skinView);
                        _gameStatistics.Increment(EStatisticType.AdsWatch);
                    }
                        
                    _analyticsEvents.SendEventVideoAdsWatch(EVideoAdsWatchPlacement.MainScreen, result);
                });
            }
        }

        private void RewardComplitedView(ShopSkinData skinData, ShopSkinView skinView)
        {
            _shopSkinsStorage.AddGetProgress(skinData.Name, 1);
            _shopSkinsStorage.Save();
            // Each reward adds one step of progress; with a CurrencyValue of 3, the third finished
            // ad brings progress to 3 and grants the skin.
            if (_shopSkinsStorage.GetGetProgress(skinData.Name) == skinData.CurrencyValue)
            {
                _shopSkinsStorage.AddSkin(skinData.Name);
                _shopSkinsStorage.Save();
                skinView.SetIsBuyedState(true);
                ShowSkinItemAwardWindow(skinData);
            }
            else
            {
                // Otherwise the price label is redrawn so that it shows the new progress.
                skinView.SetPriceImage(_iconsDataProvider.GetCurrencySprite(skinData.CurrencyType));
                skinView.SetPriceText(_getPriceTextBehaviors[skinData.CurrencyType].GetPriceText(skinData));
            }
        }

        private void ShowSkinItemAwardWindow(ShopSkinData skinData)
        {
            var skinIcon = skinData.Icon;
            // The translation key is built from the skin name; for example, a skin named Ninja
            // becomes SKIN_NAME_Ninja.
            var skinName = _translator.Get($"SKIN_NAME_{skinData.Name}");
            _awardWindowController.ShowSkin(skinIcon, skinName, 
                result => 
                {
                    // A positive result equips the new skin, and the award window closes in either
                    // case.
                    if (result)
                    {
                        SelectCurrentSkin(skinData.Name);
                    }
                    _awardWindowController.Close();
                    _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                });
        }

        private void SelectCurrentSkin(string skinName)
        {
            // A null or empty name falls back to the first skin flagged as default.
            if (string.IsNullOrEmpty(skinName))
                skinName = _shopSkinsDataProvider.GetShopSkinDatas().FirstOrDefault(s => s.IsDefault).Name;
            
            // Only the view whose key matches the name is shown as selected; all the others are
            // cleared.
            foreach (var skinView in _skinViews)
                skinView.Value.SetSelectedState(skinView.Key == skinName);

            _skinAvatarController.SelectModel(skinName);
            // The choice is persisted immediately, so Initialize restores it on the next run.
            _sharedData.SkinName = skinName;
            _sharedData.Save();
        }

        private void OnLanguageChange()
        {
            foreach (var skinView in _skinViews)
                skinView.Value.Retranslate();
        }

        private void OpenBankButtonPressed(object someObject)
        {
            _onWindowResult?.Invoke(EShopSkinsWindowResult.OnBank);
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _analyticsEvents.AnalyticsBankOpenController.FlipTab();
        }

        private void CloseButtonPressed(object someObject)
        {
            _onWindowResult?.Invoke(EShopSkinsWindowResult.OnClose);
            _audioController.AudioController2D.PlayOneSound(ClickSoundName);
            _analyticsEvents.SendEventBankOpen(EBankOpenSource.MainScreen);
        }

        private void RestorePurchasesPressed(object someObject)
        {
            // Restore runs only while this flag is true, and completion is reported whatever the
            // restore result is.
            if (_iapController.IsRestoringPurchases)
            {
                _onWindowResult?.Invoke(EShopSkinsWindowResult.OnPurchaseProcess);
                _audioController.AudioController2D.PlayOneSound(ClickSoundName);
                _iapController.Restore(result => { _onWindowResult?.Invoke(EShopSkinsWindowResult.OnPurchaseComplited); });
            }
        }

        public void Show()
        {
            // The restore button's state follows the same flag that RestorePurchasesPressed
            // checks.
            _binder.InvokeEvent(EShopSkinsLogicUnit.RestoreButtonEnable, _iapController.IsRestoringPurchases);
            _binder.InvokeEvent(EShopSkinsLogicUnit.Open);
            // A fresh enumerator is created on each Show, so the previous one is no longer
            // referenced.
            _coroutineMonitor = MonitorAdReady();
            _unityAPI.StartCoroutineDelegate(_coroutineMonitor);
        }

        public void Close()
        {
            _binder.InvokeEvent(EShopSkinsLogicUnit.Close);
            // The null check lets Close run before any Show without error.
            if(_coroutineMonitor != null)
                _unityAPI.StopCoroutineDelegate(_coroutineMonitor);            
        }

        /// <summary>
        /// Runs until stopped; the first check happens immediately, then every TimeRefreshAdsState
        /// seconds, enabling or disabling every Ad skin's buy button together.
        /// </summary>
        private IEnumerator MonitorAdReady()
        {
            var delay = new WaitForSeconds(TimeRefreshAdsState);
            while (true)
            {
                var isReady = _adsController.IsReadyRewarded;
                foreach (var skin in _adSkinsData)
                    _skinViews[skin.Name].IsButtonBuyEnable = isReady;

                yield return delay;
            }
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
