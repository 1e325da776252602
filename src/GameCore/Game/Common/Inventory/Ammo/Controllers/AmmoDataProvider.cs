/*
 * Loads ammo definitions from a JSON text asset into a dictionary keyed by ammo key. It then
 * serves one definition by key, all of them, or a random key. LoadData must run first, and the
 * getters throw if it has not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Data;
using LitJson;
using UnityEngine;
using IAmmoDataProvider = GameCore.Game.Common.Inventory.Ammo.Interfaces.IAmmoDataProvider;

namespace GameCore.Game.Common.Inventory.Ammo.Controllers
{
    public class AmmoDataProvider : IAmmoDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;
        private Dictionary<string, AmmoData> _ammoDatas;

        public AmmoDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        /// <summary>
        /// Throws on a missing asset or empty text, and a successful call replaces earlier data.
        /// Each top-level JSON property name becomes a key.
        /// </summary>
        public void LoadData(string ammoJsonPath)
        {
            var ammosJson = _resourceProvider.LoadAsset<TextAsset>(ammoJsonPath);
            if (ammosJson == null)
            {
                throw new Exception($"Error. Json: {ammoJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(ammosJson.text))
            {
                throw new Exception("Error. Json file is empty.");
            }
            
            _ammoDatas = JsonMapper.ToObject<Dictionary<string, AmmoData>>(ammosJson.text);
        }

        /// <summary>
        /// Throws for an unknown key instead of returning null.
        /// </summary>
        public AmmoData GetAmmoData(string ammoKey)
        {
            if (_ammoDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            if (!_ammoDatas.ContainsKey(ammoKey))
            {
                throw new Exception($"Error. Not found data for ammoKey: {ammoKey}");
            }
            
            return _ammoDatas[ammoKey];
        }

        public IEnumerable<AmmoData> GetAllAmmoData()
        {
            if (_ammoDatas == null)
            {
                throw new Exception("Error. Data not loaded.");
            }
            
            return _ammoDatas.Values;
        }

        /// <summary>
        /// Orders the entries by a fresh Random.value per entry and takes the first, so each key
        /// has roughly equal chance. It needs LoadData to have run, and an empty dictionary yields
        /// a default pair whose Key is null.
        /// </summary>
        public string GetRandomAmmoKey()
        {
            return _ammoDatas.OrderBy(a => UnityEngine.Random.value).FirstOrDefault().Key;
        }
    }
}
