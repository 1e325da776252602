/*
 * Persists offerwall pacing state in secure player prefs. That state is the launch number and
 * total time of the last show, plus a per-offer flag. Initialize loads the two last-show values
 * and clears the flag cache. Flags are read lazily per id and cached, and all setters change
 * memory only until Save writes everything back.
 */
using System.Collections.Generic;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.Offerwall.Storage.Interfaces;

namespace General.Offerwall.Storage.Controllers
{
    public class OfferwallStorage : IOfferwallStorage
    {
        private const string LastNumberLaunchKey = "Offerwall.LastNumberLaunch";
        private const string LastTotalTimeKey = "Offerwall.LastTotalTime";
        /// <summary>
        /// The offer id is appended to form the key, for example id 7 gives "Offerwall.Offer.7".
        /// </summary>
        private const string OfferShowStateKey = "Offerwall.Offer.";

        private readonly IPlayerPrefsSecure _playerPrefs;
        /// <summary>
        /// Holds every flag that was read or set since Initialize; Save writes back exactly these
        /// entries.
        /// </summary>
        private readonly IDictionary<int, bool> _offerShowStates;

        public OfferwallStorage(IPlayerPrefsSecure playerPrefs)
        {
            _playerPrefs = playerPrefs;
            _offerShowStates = new Dictionary<int, bool>();
        }

        public int LastNumberLaunch { get; private set; }

        public int LastTotalTime { get; private set; }

        public void Initialize()
        {
            // Missing keys default to 0 for a first run.
            LastNumberLaunch = _playerPrefs.GetInt(LastNumberLaunchKey, 0);
            LastTotalTime = _playerPrefs.GetInt(LastTotalTimeKey, 0);
            // Cached flags are dropped so later reads come from prefs again. Any unsaved
            // SetOfferShowState changes are lost at this point.
            _offerShowStates.Clear();
        }

        public bool GetOfferShowState(int id)
        {
            if (!_offerShowStates.TryGetValue(id, out var state))
            {
                // Flags are stored as 1 or 0. A missing key reads as 0, which means false.
                state = _playerPrefs.GetInt(OfferShowStateKey + id, 0) == 1;
                _offerShowStates[id] = state;
            }

            return state;
        }

        public void SetOfferShowState(int id, bool state)
        {
            // Only the cache changes; the flag is not persisted until Save.
            _offerShowStates[id] = state;
        }

        public void SetLastShow(int numberLaunch, int totalTime)
        {
            LastNumberLaunch = numberLaunch;
            LastTotalTime = totalTime;
        }

        public void Save()
        {
            _playerPrefs.SetInt(LastNumberLaunchKey, LastNumberLaunch);
            _playerPrefs.SetInt(LastTotalTimeKey, LastTotalTime);
            foreach (var offerShowState in _offerShowStates)
                _playerPrefs.SetInt(OfferShowStateKey + offerShowState.Key, offerShowState.Value ? 1 : 0);
            // One Save call commits all writes made above it.
            _playerPrefs.Save();
        }
    }
}
