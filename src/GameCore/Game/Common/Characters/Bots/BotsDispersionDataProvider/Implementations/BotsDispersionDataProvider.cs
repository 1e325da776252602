/*
 * Loads games-count thresholds and their dispersion percents from a JSON text asset, and turns a
 * player's games count into a dispersion value. LoadData must run before GetDispersion, which
 * throws otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Data;
using GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Implementations
{
    public class BotsDispersionDataProvider : IBotsDispersionDataProvider
    {
        /// <summary>
        /// This is returned when gamesCount exceeds every threshold; it equals 40 / 100.
        /// </summary>
        private const float BaseDipersion = 0.4f;

        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<int, int> _dispersions;

        public BotsDispersionDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string assetPath)
        {
            var asset = _resourceProvider.LoadAsset<TextAsset>(assetPath);
            if (asset == null) throw new Exception($"Error. Json: {assetPath} - not found in resources.");
            // The keys of the JSON object are ignored; only each entry's GamesCount and
            // DispersionPercent are used.
            var jsonDispersions = JsonMapper.ToObject<Dictionary<string, BotDispersionData>>(asset.text);
            // Duplicate GamesCount values make ToDictionary throw. The pairs are sorted by games
            // count before the final dictionary is built, and GetDispersion walks that dictionary
            // in enumeration order.
            _dispersions = jsonDispersions.ToDictionary(k => k.Value.GamesCount, v => v.Value.DispersionPercent).OrderBy(k => k.Key).ToDictionary(k => k.Key, v => v.Value);
        }

        public float GetDispersion(int gamesCount)
        {
            if (_dispersions == null) throw new Exception("Error. Data not loaded.");
            // Example with {10:20, 50:40}: 5 gives 40/20 = 2, 30 gives 40/40 = 1, and 100 matches
            // no threshold, so it gives 0.4.
            foreach (var dispersion in _dispersions)
                if (gamesCount <= dispersion.Key)
                {
                    return 40f / dispersion.Value;
                }

            return BaseDipersion;
        }
    }
}
