/*
 * Loads the offer list from an external data source under the "Offerwall" id and unwraps it
 * through the security data provider. It parses the result into OfferItemData entries with
 * LitJson. Loading is asynchronous: LoadData clears both status flags and the callback sets one of
 * them before raising OnLoaded. Offers are then read by index up to OffersCount.
 */
using System;
using System.Collections.Generic;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using Engine.PluginWrappers.SecureData.DataProvider.Interfaces;
using General.Offerwall.Storage.Data;
using General.Offerwall.Storage.Interfaces;
using LitJson;

namespace General.Offerwall.Storage.Controllers
{
    public class OfferwallExternalDataProvider : IOfferwallExternalDataProvider
    {
        private const string FileId = "Offerwall";

        private readonly IExternalDataProvider _externalDataProvider;
        private readonly ISecurityDataProvider _securityDataProvider;

        private IList<OfferItemData> _offers = new List<OfferItemData>();

        public OfferwallExternalDataProvider(IExternalDataProvider externalDataProvider, ISecurityDataProvider securityDataProvider)
        {
            _externalDataProvider = externalDataProvider;
            _securityDataProvider = securityDataProvider;
        }

        public event Action OnLoaded;

        public bool IsLoaded { get; private set; }

        public bool IsLoadFail { get; private set; }

        public int OffersCount => _offers.Count;

        public void LoadData()
        {
            // Both flags stay false while a request is pending. Callers can tell "still loading"
            // apart from a finished load this way.
            IsLoaded = false;
            IsLoadFail = false;
            _externalDataProvider.GetString(FileId, (success, jsonData) =>
            {
                // The secure unwrap only runs after the fetch reports success. A false return from
                // either step counts as a failure.
                if (success && _securityDataProvider.GetDataFromJson(jsonData, out var json))
                {
                    _offers = JsonMapper.ToObject<List<OfferItemData>>(json);
                    IsLoaded = true;
                }
                else
                {
                    // On failure the previously loaded offers remain, so OffersCount keeps its old
                    // value.
                    IsLoadFail = true;
                }

                // Raised on success and on failure alike, so listeners must check IsLoaded or
                // IsLoadFail. If the JSON mapping throws, neither flag is set and this is not
                // reached.
                OnLoaded?.Invoke();
            });
        }

        public OfferItemData GetOffer(int index)
        {
            // The List indexer throws ArgumentOutOfRangeException for an index below 0 or at or
            // above OffersCount.
            return _offers[index];
        }

        public void Dispose()
        {
            OnLoaded = null;
        }
    }
}
