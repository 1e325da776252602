/*
 * Loads barrel settings from a JSON text asset and serves them by barrel type. LoadData must run
 * before GetBarrelData, which throws otherwise. The JSON maps string keys to barrel entries. The
 * keys are thrown away, and each entry is keyed again by its own Type field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces;
using GameCore.Game.Common.Barrels.Enums;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Implementations
{
    public class BarrelsInfoDataProvider : IBarrelsInfoDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        
        private IDictionary<EBarrelType, BarrelsData> _barrelsData;
        
        public BarrelsInfoDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string assetPath)
        {
            var textAsset = _resourceProvider.LoadAsset<TextAsset>(assetPath);
            
            if (textAsset == null)
            {
                throw new Exception($"Error. Json: {assetPath} - not found in resources.");
            }
            
            // If two entries share a Type, ToDictionary throws an ArgumentException. Calling
            // LoadData again replaces the whole table.
            _barrelsData =
                JsonMapper.ToObject<Dictionary<string, BarrelsData>>(textAsset.text)
                    .ToDictionary(kvp => kvp.Value.Type, kvp => kvp.Value);
        }

        public BarrelsData GetBarrelData(EBarrelType barrelType)
        {
            if (_barrelsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            // An unknown type throws instead of returning null, so callers never receive missing
            // data.
            if (!_barrelsData.ContainsKey(barrelType))
            {
                throw new Exception($"Error. Not found data for barrelType: {barrelType}");
            }

            return _barrelsData[barrelType];
        }
    }
}
