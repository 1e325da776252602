/*
 * Keeps the list of owned skin names and the per-skin ad-watch progress counts in memory, and
 * persists both as JSON strings under two secure player-prefs keys. Changes stay in memory until
 * Save is called. Load replaces each collection only when its stored string is non-empty, so with
 * nothing stored, the empty collections created by the constructor remain.
 */
using System.Collections.Generic;
using General.Shop.Skins.Interfaces;
using LitJson;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;

namespace General.Shop.Skins.Controllers
{
    public class ShopSkinsStorage : IShopSkinsStorage
    {
        private const string 
            StoragePrefsKey = "skin.storage",
            GetProgressStoragePrefsKey = "skin.getprogress";
                
        private readonly IPlayerPrefsSecure _playerPrefs;

        private IList<string> _skinsStorage;
        private IDictionary<string, int> _getProgressStorage;

        public ShopSkinsStorage(IPlayerPrefsSecure playerPrefs)
        {
            _playerPrefs = playerPrefs;
            _skinsStorage = new List<string>();
            _getProgressStorage = new Dictionary<string, int>();
        }

        public void AddSkin(string skinName)
        {
            // Duplicate names are ignored, so each owned skin appears once.
            if (!_skinsStorage.Contains(skinName))
                _skinsStorage.Add(skinName);
        }

        /// <summary>
        /// Progress accumulates per name; for example, adding 1 three times to a new name yields 3.
        /// </summary>
        public void AddGetProgress(string skinName, int amount)
        {
            if (_getProgressStorage.ContainsKey(skinName))
                _getProgressStorage[skinName] += amount;
            else
                _getProgressStorage.Add(skinName, amount);
        }

        public void RemoveGetProgress(string skinName)
        {
            if (_getProgressStorage.ContainsKey(skinName))
                _getProgressStorage.Remove(skinName);
        }

        /// <summary>
        /// Unknown names report zero progress.
        /// </summary>
        public int GetGetProgress(string skinName)
        {
            return _getProgressStorage.ContainsKey(skinName) 
                ? _getProgressStorage[skinName] 
                : 0;
        }

        public bool SkinThereIs(string skinName)
        {
            return _skinsStorage.Contains(skinName);
        }

        public void Save()
        {
            // Both collections are written on every call, even if only one has changed.
            _playerPrefs.SetString(StoragePrefsKey, JsonMapper.ToJson(_skinsStorage));
            _playerPrefs.SetString(GetProgressStoragePrefsKey, JsonMapper.ToJson(_getProgressStorage));
        }

        public void Load()
        {
            var skinsStorage = _playerPrefs.GetString(StoragePrefsKey, string.Empty);
            if (!string.IsNullOrEmpty(skinsStorage))
                _skinsStorage = JsonMapper.ToObject<List<string>>(skinsStorage);

            var getProgressStorage = _playerPrefs.GetString(GetProgressStoragePrefsKey, string.Empty);
            if (!string.IsNullOrEmpty(getProgressStorage))
                _getProgressStorage = JsonMapper.ToObject<Dictionary<string, int>>(getProgressStorage);
        }
    }
}
