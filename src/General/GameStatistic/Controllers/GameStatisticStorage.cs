/*
 * Integer game statistics per EStatisticType, cached in a dictionary and kept in secure player
 * prefs under the prefix plus the enum name. Load fills the cache for every enum value. On a cache
 * miss, Get reads prefs, so Load is optional. Increment updates the cache and prefs and saves at
 * once.
 */
using System;
using System.Collections.Generic;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.GameStatistic.Enums;
using General.GameStatistic.Interfaces;

namespace General.GameStatistic.Controllers
{
    public class GameStatisticStorage : IGameStatisticStorage
    {
        private const string KeyPrefix = "GameStatistic.";

        private readonly IPlayerPrefsSecure _playerPrefs;
        private readonly IDictionary<EStatisticType, int> _values;

        public GameStatisticStorage(IPlayerPrefsSecure playerPrefs)
        {
            _playerPrefs = playerPrefs;
            _values = new Dictionary<EStatisticType, int>();
        }

        public void Load()
        {
            foreach (EStatisticType statisticType in Enum.GetValues(typeof(EStatisticType)))
                _values[statisticType] = _playerPrefs.GetInt(KeyPrefix + statisticType, 0);
        }

        public void Increment(EStatisticType statisticType)
        {
            // Example: a stored 4 becomes 5 in both the cache and prefs.
            var value = Get(statisticType) + 1;
            _values[statisticType] = value;
            _playerPrefs.SetInt(KeyPrefix + statisticType, value);
            _playerPrefs.Save();
        }

        public int Get(EStatisticType statisticType)
        {
            if (!_values.TryGetValue(statisticType, out var value))
            {
                value = _playerPrefs.GetInt(KeyPrefix + statisticType, 0);
                _values[statisticType] = value;
            }

            return value;
        }
    }
}
