/*
 * Loads SharedData from secure player prefs as LitJson text, or builds a new profile with a random
 * nickname when nothing is stored. It then checks the skin choice against the shop skin catalog
 * and attaches a save action that writes the object back under the same key. A new profile is
 * saved at once so its nickname persists.
 */
using System;
using System.Linq;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using GameCore.Shared.Interfaces;
using General.ShopSkinsDataProvider.Interfaces;
using LitJson;

namespace GameCore.Shared
{
    public class SharedDataLoader : ISharedDataLoader
    {
        private const string SharedDataKey = "SharedData";
        private const string ShopSkinsJsonPath = "Jsons/ShopSkins";
        private const string NicknamePrefix = "Player";

        private readonly IPlayerPrefsSecure _playerPrefs;
        private readonly IShopSkinsDataProvider _shopSkinsDataProvider;

        public SharedDataLoader(IPlayerPrefsSecure playerPrefs, IShopSkinsDataProvider shopSkinsDataProvider)
        {
            _playerPrefs = playerPrefs;
            _shopSkinsDataProvider = shopSkinsDataProvider;
        }

        public SharedData Load()
        {
            var json = _playerPrefs.GetString(SharedDataKey, string.Empty);
            // Empty or missing text is not parsed and gives null, which the next line treats as a
            // new player.
            var sharedData = string.IsNullOrEmpty(json) ? null : JsonMapper.ToObject<SharedData>(json);
            var isNew = sharedData == null;

            if (isNew)
            {
                // Next(1000, 10000) excludes its upper bound, so nicknames run from Player1000 to
                // Player9999.
                sharedData = new SharedData
                {
                    PlayerNickname = NicknamePrefix + new Random().Next(1000, 10000)
                };
            }

            // An empty skin name, or one the catalog no longer knows, is replaced with the
            // default.
            if (string.IsNullOrEmpty(sharedData.SkinName) || _shopSkinsDataProvider.GetShopSkinDataByName(sharedData.SkinName) == null)
            {
                sharedData.SkinName = GetDefaultSkinName();
            }

            sharedData.SetSaveAction(data =>
            {
                _playerPrefs.SetString(SharedDataKey, JsonMapper.ToJson(data));
                _playerPrefs.Save();
            });
            if (isNew)
            {
                sharedData.Save();
            }

            return sharedData;
        }

        private string GetDefaultSkinName()
        {
            if (!_shopSkinsDataProvider.GetShopSkinDatas().Any())
            {
                _shopSkinsDataProvider.LoadData(ShopSkinsJsonPath);
            }

            var skins = _shopSkinsDataProvider.GetShopSkinDatas();
            // Prefers the skin flagged as default, then the first skin; an empty catalog gives
            // null.
            return (skins.FirstOrDefault(s => s.IsDefault) ?? skins.FirstOrDefault())?.Name;
        }
    }
}
