/*
 * Keeps each player's A/B test group in secure player prefs as a LitJson list of id and group
 * pairs. Load reads the saved list, or starts an empty one when nothing is stored, and must run
 * before GetGroupOrCreateNew. GetGroupOrCreateNew returns the saved group for a test, or rolls a
 * new one, reports the start to analytics and writes the whole list back.
 */
using System.Collections.Generic;
using System.Linq;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.ABTests.Data;
using General.ABTests.Enums;
using General.ABTests.Interfaces;
using General.AnalyticsEvents.Interfaces;
using LitJson;
using UnityEngine;

namespace General.ABTests.Implementations
{
    public class ABTestsGroupsStorage : IABTestsGroupsStorage
    {
        private const string ABTestsGroupsKey = "ABTestsGroups";
        /// <summary>
        /// Number of groups. The random roll picks from 0 up to this value minus one.
        /// </summary>
        private const int PlayersGroupsCount = 2;

        private readonly IAnalyticsEvents _analyticsEvents;
        private readonly IPlayerPrefsSecure _playerPrefs;

        private IList<ABTestGroupData> _groupsData;

        public ABTestsGroupsStorage(IAnalyticsEvents analyticsEvents, IPlayerPrefsSecure playerPrefs)
        {
            _analyticsEvents = analyticsEvents;
            _playerPrefs = playerPrefs;
        }

        public void Load()
        {
            var string_data = _playerPrefs.GetString(ABTestsGroupsKey, string.Empty);
            
            if (string.IsNullOrEmpty(string_data))
            {
                _groupsData = new List<ABTestGroupData>();
            }
            else
            {
                _groupsData = JsonMapper.ToObject<List<ABTestGroupData>>(string_data);
            }
        }

        public int GetGroupOrCreateNew(EABTestType testType)
        {
            var id = (int)testType;
            var existGroup = _groupsData.FirstOrDefault(d => d.Id == id);
            if (existGroup != null)
            {
                return existGroup.GroupValue;
            }

            // Unity's integer Random.Range excludes the upper bound, so with two groups this
            // yields 0 or 1. The choice is saved at once, so later calls and later sessions return
            // the same group.
            var value = Random.Range(0, PlayersGroupsCount);
            var newGroup = new ABTestGroupData
            {
                Id = (int)testType,
                GroupValue = value
            };
            _groupsData.Add(newGroup);
            _analyticsEvents.SendEventABTestStart(testType, value);
            Save();

            return value;
        }

        private void Save()
        {
            _playerPrefs.SetString(ABTestsGroupsKey, JsonMapper.ToJson(_groupsData));
        }
    }
}
