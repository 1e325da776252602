/*
 * Loads shop skin entries from a JSON TextAsset with LitJson. It then loads each skin's icon from
 * resources by name and serves lookups by name or by SKU, as well as the full list. LoadData must
 * run first; until then every lookup returns null and the list is empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.ShopSkinsDataProvider.Data;
using General.ShopSkinsDataProvider.Interfaces;
using LitJson;
using UnityEngine;

namespace General.ShopSkinsDataProvider.Controllers
{
    public class ShopSkinsDataProvider : IShopSkinsDataProvider
    {
        private const string IconsPath = "SkinsIcons/";

        private readonly IUnityResourceProvider _resourceProvider;

        private IList<ShopSkinData> _skins = new List<ShopSkinData>();

        public ShopSkinsDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string skinsJsonPath)
        {
            var jsonAsset = _resourceProvider.LoadAsset<TextAsset>(skinsJsonPath);
            // A missing asset and an empty file throw separate messages.
            if (jsonAsset == null)
            {
                throw new Exception($"Error. Json: {skinsJsonPath} - not found in resources.");
            }

            if (string.IsNullOrEmpty(jsonAsset.text))
            {
                throw new Exception("Error. Json file is empty.");
            }

            _skins = JsonMapper.ToObject<List<ShopSkinData>>(jsonAsset.text);
            foreach (var skin in _skins)
            {
                // The icon path is built from the skin name, for example "Knight" gives
                // "SkinsIcons/Knight".
                skin.Icon = _resourceProvider.LoadAsset<Sprite>(IconsPath + skin.Name);
            }
        }

        public ShopSkinData GetShopSkinDataByName(string name)
        {
            // Returns the first skin with a matching name, or null when none matches.
            return _skins.FirstOrDefault(s => s.Name == name);
        }

        public ShopSkinData GetShopSkinDataBySKU(string sku)
        {
            // A null or empty SKU returns null without searching, so skins that have no SKU cannot
            // be matched by a blank query.
            return string.IsNullOrEmpty(sku) ? null : _skins.FirstOrDefault(s => s.SKU == sku);
        }

        public IEnumerable<ShopSkinData> GetShopSkinDatas()
        {
            // Returns the stored list itself, in JSON order and not sorted by SortId.
            return _skins;
        }
    }
}
