/*
 * Loads the bank product list from a JSON text asset and serves it either by name or as a whole.
 * LoadData must succeed before either getter is used, or the getters throw. LoadData itself throws
 * when the asset is missing or its text is empty, and a later call replaces the loaded set.
 * LitJson reads the JSON as an object whose keys are product names and whose values map to
 * ShopIAPData.
 */
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.Shop.Bank.Data;
using General.Shop.Bank.Interfaces;
using LitJson;
using System;
using System.Collections.Generic;

namespace General.Shop.Bank.Controllers
{
    public class ShopIAPsDataProvider : IShopIAPsDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<string, ShopIAPData> _iaps;

        public ShopIAPsDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string iapsJsonPath)
        {
            var jsonAsset = _resourceProvider.LoadAsset<UnityEngine.TextAsset>(iapsJsonPath);

            if (jsonAsset == null)
            {
                throw new Exception($"Error. Json: {iapsJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonAsset.text))
            {
                throw new Exception($"Error. Json file is empty.");
            }

            _iaps = JsonMapper.ToObject<Dictionary<string, ShopIAPData>>(jsonAsset.text);
        }

        public ShopIAPData GetShopIAPData(string name)
        {
            if (_iaps == null)
            {
                throw new Exception($"Error. Data not loaded.");
            }

            if (!_iaps.ContainsKey(name))
            {
                throw new Exception($"Error. Not found data for iap name: {name}");
            }

            return _iaps[name];
        }

        public IEnumerable<ShopIAPData> GetShopIAPDatas()
        {
            if (_iaps == null)
            {
                throw new Exception($"Error. Data not loaded.");
            }

            // Returns the dictionary's live value collection. Dictionary does not define its
            // order, and that order sets the order of the spawned bank views.
            return _iaps.Values;
        }
    }
}
