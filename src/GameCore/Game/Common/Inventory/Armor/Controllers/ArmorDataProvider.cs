/*
 * Loads armor definitions from a JSON text asset into a dictionary keyed by armor key, then serves
 * them by key or all at once. LoadData must run first, because both getters throw otherwise.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Data;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using LitJson;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Armor.Controllers
{
    public class ArmorDataProvider : IArmorDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private IDictionary<string, ArmorData> _armorsData;
        
        public ArmorDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// Throws on a missing asset or empty text, and a successful call replaces earlier data.
        /// LitJson maps each top-level property name to a key and its object to an ArmorData.
        /// </summary>
        public void LoadData(string armorJsonPath)
        {
            
            var armorJson = _resourceProvider.LoadAsset<TextAsset>(armorJsonPath);
            if (armorJson == null)
            {
                throw new Exception($"Error. Json: {armorJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(armorJson.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            _armorsData = JsonMapper.ToObject<Dictionary<string, ArmorData>>(armorJson.text);
        }

        /// <summary>
        /// Throws for an unknown key rather than returning null.
        /// </summary>
        public ArmorData GetArmorData(string armorKey)
        {
            if (_armorsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            if (!_armorsData.ContainsKey(armorKey))
            {
                throw new Exception($"Error. Not found data for armorKey: {armorKey}");
            }
            
            return _armorsData[armorKey];
        }

        public IEnumerable<ArmorData> GetAllArmorsData()
        {
            if (_armorsData == null)
            {
                throw new Exception("Error. Data not loaded.");
            }

            // Returns a live view of the loaded values, not a copy.
            return _armorsData.Values;
        }
    }
}
