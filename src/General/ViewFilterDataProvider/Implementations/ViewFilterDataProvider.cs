/*
 * Parses the list of view filter presets from a JSON TextAsset with LitJson. It serves them as a
 * whole or by preset index. Until LoadData succeeds, every read throws instead of returning an
 * empty result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.ViewFilterDataProvider.Data;
using General.ViewFilterDataProvider.Interfaces;
using LitJson;
using UnityEngine;

namespace General.ViewFilterDataProvider.Implementations
{
    public class ViewFilterDataProvider : IViewFilterDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IList<ViewFilterData> _data;

        public ViewFilterDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string jsonPath)
        {
            var asset = _resourceProvider.LoadAsset<TextAsset>(jsonPath);
            // A missing asset and blank text produce the same exception, and the earlier data is
            // kept.
            if (asset == null || string.IsNullOrEmpty(asset.text))
                throw new Exception($"Error. Json: {jsonPath} - not found or empty.");

            _data = JsonMapper.ToObject<List<ViewFilterData>>(asset.text);
        }

        public ViewFilterData GetFilterData(int presetIndex)
        {
            // Returns the first preset with a matching index, or null when none matches; it throws
            // when nothing is loaded.
            return GetAllData().FirstOrDefault(d => d.PresetIndex == presetIndex);
        }

        public IEnumerable<ViewFilterData> GetAllData()
        {
            // A null list means LoadData has not run or has not succeeded.
            if (_data == null)
                throw new Exception("Error. View filter data not loaded.");

            return _data;
        }
    }
}
