/*
 * Loads aid-kit definitions from a JSON text asset into a dictionary keyed by kit key, then serves
 * them by key or all at once. LoadData must run before either getter, and both getters throw
 * otherwise.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Data;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.AidKits.Controllers
{
    public class AidKitsDataProvider : IAidKitsDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private IDictionary<string, AidKitData> _aidKitsData;

        public AidKitsDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }
        
        /// <summary>
        /// Throws if the asset is missing or its text is empty, and a successful call replaces any
        /// earlier data. LitJson maps each top-level JSON property name to a key and its object to
        /// an AidKitData.
        /// </summary>
        public void LoadData(string aidKitsJsonPath)
        {
            var aidKitsJson = _resourceProvider.LoadAsset<TextAsset>(aidKitsJsonPath);
            if (aidKitsJson == null)
            {
                throw new Exception($"Error. Json: {aidKitsJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(aidKitsJson.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            _aidKitsData = JsonMapper.ToObject<Dictionary<string, AidKitData>>(aidKitsJson.text);
        }

        /// <summary>
        /// Throws for an unknown key rather than returning null, so a caller such as the factory
        /// never receives a missing entry.
        /// </summary>
        public AidKitData GetAidKitData(string aidKitKey)
        {
            if (_aidKitsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            if (!_aidKitsData.ContainsKey(aidKitKey))
            {
                throw new Exception($"Error. Not found data for aidKitKey: {aidKitKey}");
            }

            return _aidKitsData[aidKitKey];
        }

        public IEnumerable<AidKitData> GetAllAidKitsData()
        {
            if (_aidKitsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Returns the dictionary's value collection, which is a live view of the loaded data,
            // not a copy.
            return _aidKitsData.Values;
        }
    }
}
