/*
 * Reads the offer list from a bundled TextAsset and parses it with LitJson into OfferItemData
 * entries, which callers then read by index. Unlike the external provider, loading is synchronous
 * and throws when the asset is missing or empty.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.Offerwall.Storage.Data;
using General.Offerwall.Storage.Interfaces;
using LitJson;
using UnityEngine;

namespace General.Offerwall.Storage.Controllers
{
    public class OfferwallInternalDataProvider : IOfferwallInternalDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IList<OfferItemData> _offers = new List<OfferItemData>();

        public OfferwallInternalDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public int OffersCount => _offers.Count;

        public void LoadData(string jsonPath)
        {
            var asset = _resourceProvider.LoadAsset<TextAsset>(jsonPath);
            // A missing asset and blank text produce the same exception. Until a successful load
            // the list stays empty and OffersCount is 0.
            if (asset == null || string.IsNullOrEmpty(asset.text))
                throw new Exception($"Error. Json: {jsonPath} - not found or empty.");

            _offers = JsonMapper.ToObject<List<OfferItemData>>(asset.text);
        }

        public OfferItemData GetOffer(int index)
        {
            // Throws for an index outside 0 to OffersCount - 1.
            return _offers[index];
        }
    }
}
