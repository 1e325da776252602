/*
 * Loads A/B test definitions from a JSON text asset in resources and serves lookups by test type.
 * LoadData must be called before GetData. Both methods throw exceptions, rather than returning
 * empty results, when the asset is missing, its text is empty or nothing has been loaded yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.ABTests.Data;
using General.ABTests.Enums;
using General.ABTests.Interfaces;
using LitJson;
using UnityEngine;

namespace General.ABTests.Implementations
{
    public class ABTestsInternalDataProvider : IABTestsInternalDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IList<ABTestData> _abTestsData;

        public ABTestsInternalDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }
        
        public void LoadData(string jsonAssetPath)
        {
            var asset = _resourceProvider.LoadAsset<TextAsset>(jsonAssetPath);
            if (asset == null)
            {
                throw new Exception($"Error. Json: {jsonAssetPath} - not found in resources.");
            }
            
            if (string.IsNullOrEmpty(asset.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            _abTestsData = JsonMapper.ToObject<List<ABTestData>>(asset.text);
        }
        
        public ABTestData GetData(EABTestType testType)
        {
            if (_abTestsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            // Returns null when no record's Id matches the integer value of the test type.
            return _abTestsData.FirstOrDefault(d => d.Id == (int)testType);
        }
    }
}
