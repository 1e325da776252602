/*
 * Loads A/B test definitions from remote config. LoadData asks the external config provider for
 * the ABTests config, unwraps the payload through the security data provider, and parses it with
 * LitJson into a list of test records. OnLoaded is raised on success and on failure alike, and
 * IsLoaded or IsLoadFail tells which happened. GetData then finds a record by the integer value of
 * the test type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.PluginWrappers.ExternalProvider.Enums;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using Engine.PluginWrappers.SecureData.DataProvider.Interfaces;
using General.ABTests.Data;
using General.ABTests.Enums;
using General.ABTests.Interfaces;
using LitJson;

namespace General.ABTests.Implementations
{
    public class ABTestsExternalDataProvider : IABTestsExternalDataProvider
    {
        private readonly ISecurityDataProvider _securityDataProvider;
        private readonly IExternalConfigProvider _externalConfigProvider;
        
        private IList<ABTestData> _abTestsData;

        public ABTestsExternalDataProvider(ISecurityDataProvider securityDataProvider, IExternalConfigProvider externalConfigProvider)
        {
            _securityDataProvider = securityDataProvider;
            _externalConfigProvider = externalConfigProvider;
        }

        public event Action OnLoaded;
        public bool IsLoaded { get; private set; }
        
        public bool IsLoadFail { get; private set; }

        public void LoadData()
        {
            _externalConfigProvider.GetString(EConfigType.ABTests, (success, jsonData) =>
            {
                // Both the fetch and the unwrap must succeed. If either fails, no list is stored
                // and IsLoadFail is set instead of IsLoaded.
                if (success && _securityDataProvider.GetDataFromJson(jsonData, out var json))
                {
                    _abTestsData = JsonMapper.ToObject<List<ABTestData>>(json);
                    IsLoaded = true;
                }
                else
                {
                    IsLoadFail = true;
                }
                
                OnLoaded?.Invoke();
            });
        }

        public ABTestData GetData(EABTestType testType)
        {
            // Returns null until a successful load has finished, and also when no record's Id
            // equals the enum's integer value.
            return IsLoaded ? _abTestsData.FirstOrDefault(d => d.Id == (int)testType) : null;
        }

        public void Dispose()
        {
            // Drops every subscriber, so a load that completes afterwards notifies no one.
            OnLoaded = null;
        }
    }
}
