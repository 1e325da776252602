/*
 * Decides whether to offer an offerwall item and handles the player's answer. Initialize connects
 * the info button and picks an offer once external offer data has loaded or failed. External
 * offers are used when they loaded and are not empty; otherwise internal offers are used. The
 * chosen offer shows the button, and pressing it opens a window. Closing the window records the
 * show; if the offer was accepted, it also marks the offer as taken, grants its currency reward
 * and opens its URL.
 */
using System;
using Engine.Extensions.CurrencyStorage.Interfaces;
using General.Enums;
using General.Offerwall.AppRuntime.Interfaces;
using General.Offerwall.Common.Interfaces;
using General.Offerwall.Storage.Data;
using General.Offerwall.Storage.Interfaces;
using UnityEngine;

namespace General.Offerwall.Common.Controllers
{
    public class OfferwallController : IOfferwallController
    {
        private readonly IOfferwallExternalDataProvider _externalDataProvider;
        private readonly IOfferwallInternalDataProvider _internalDataProvider;
        private readonly IOfferwallStorage _storage;
        private readonly IOfferwallInfoController _infoController;
        private readonly IOfferwallWindowController _windowController;
        private readonly IAppRuntime _appRuntime;
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;

        private OfferItemData _currentOffer;
        private Action<bool> _offerwallState;

        public OfferwallController(IOfferwallExternalDataProvider externalDataProvider,
            IOfferwallInternalDataProvider internalDataProvider,
            IOfferwallStorage storage,
            IOfferwallInfoController infoController,
            IOfferwallWindowController windowController,
            IAppRuntime appRuntime,
            ICurrencyStorage<ECurrencyType> currencyStorage)
        {
            _externalDataProvider = externalDataProvider;
            _internalDataProvider = internalDataProvider;
            _storage = storage;
            _infoController = infoController;
            _windowController = windowController;
            _appRuntime = appRuntime;
            _currencyStorage = currencyStorage;
        }

        public void Initialize()
        {
            _infoController.SetOnOfferwallButtonPress(OnOfferwallButtonPress);

            // If loading already finished or failed, selection happens now; otherwise it waits for
            // OnLoaded.
            if (_externalDataProvider.IsLoaded || _externalDataProvider.IsLoadFail)
                SelectOffer();
            else
                _externalDataProvider.OnLoaded += SelectOffer;
        }

        public void SubscribeOfferwallResultState(Action<bool> offerwallState)
        {
            _offerwallState = offerwallState;
        }

        private void SelectOffer()
        {
            // Unsubscribing first stops a repeated OnLoaded from selecting again, and it does
            // nothing when no handler was added.
            _externalDataProvider.OnLoaded -= SelectOffer;

            IOfferwallDataProvider provider = _externalDataProvider.IsLoaded && _externalDataProvider.OffersCount > 0
                ? _externalDataProvider
                : _internalDataProvider;

            _currentOffer = FindOffer(provider);
            if (_currentOffer == null)
                _infoController.HideButton();
            else
                _infoController.ShowButton(_currentOffer);
        }

        private OfferItemData FindOffer(IOfferwallDataProvider provider)
        {
            // A disabled app runtime blocks every offer, which hides the button.
            if (!_appRuntime.Enable)
                return null;

            // Example: launch 12 with the last show at launch 9 gives 3, and 5000 seconds with the
            // last show at 3200 gives 1800.
            var launchesSinceShow = _appRuntime.NumberLaunch - _storage.LastNumberLaunch;
            var timeSinceShow = _appRuntime.TotalTime - _storage.LastTotalTime;
            for (var i = 0; i < provider.OffersCount; i++)
            {
                var offer = provider.GetOffer(i);
                // The first offer in provider order that is not yet taken and whose launch and
                // time gaps are both met is chosen. With gaps of 3 and 1800, an offer that needs
                // 3600 seconds is skipped.
                if (!_storage.GetOfferShowState(offer.Id)
                    && launchesSinceShow >= offer.LaunchInterval
                    && timeSinceShow >= offer.TimeInterval)
                    return offer;
            }

            return null;
        }

        private void OnOfferwallButtonPress()
        {
            if (_currentOffer == null)
                return;

            _windowController.Show(_currentOffer, OnWindowClose);
        }

        private void OnWindowClose(bool isSelected)
        {
            var offer = _currentOffer;
            // The show is recorded whether or not the offer was accepted, so later selections
            // count their intervals from this point.
            _storage.SetLastShow(_appRuntime.NumberLaunch, _appRuntime.TotalTime);

            if (isSelected)
            {
                _storage.SetOfferShowState(offer.Id, true);
                _currencyStorage.AddCurrency(offer.RewardCurrencyType, offer.RewardValue);
                Application.OpenURL(offer.Url);
                // With no current offer, later button presses do nothing until another selection
                // is made.
                _currentOffer = null;
                _infoController.HideButton();
            }

            // Storage is saved and the result reported for both answers.
            _storage.Save();
            _offerwallState?.Invoke(isSelected);
        }
    }
}
