/*
 * Loads grenade definitions and turns them into grenade objects. GrenadeDataProvider reads a JSON
 * text asset through the resource provider and maps it with LitJson into a dictionary of
 * GrenadeData keyed by the top-level property names. GrenadeFactory fetches one record by key and
 * wraps it in a Grenade. LoadData must run before any lookup; the lookups throw when nothing is
 * loaded or a key is absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Grenade.Interfaces;
using GameCore.Game.Common.Inventory.Grenade.Data;

using Random = UnityEngine.Random;


namespace GameCore.Game.Common.Inventory.Grenade.Controllers
{
    public class Grenade : IGrenade
    {
        public Grenade(GrenadeData grenadeData){
            GrenadeData = grenadeData;
        }

        public GrenadeData GrenadeData { get; set; }
    }

    public class GrenadeDataProvider : IGrenadeDataProvider
    {
        private readonly Engine.Extensions.Unity.UnityResourceProviders.Interfaces.IUnityResourceProvider _resourceProvider;

        public GrenadeDataProvider(Engine.Extensions.Unity.UnityResourceProviders.Interfaces.IUnityResourceProvider resourceProvider)
        {
            this._resourceProvider = resourceProvider;
        }

        private Dictionary<string, GrenadeData> _grenadeDatas;

        public void LoadData(string grenadeJsonPath)
        {
            var file = _resourceProvider.LoadAsset<UnityEngine.TextAsset>(grenadeJsonPath);
            // A missing or empty asset throws before assignment, so data from an earlier load
            // stays in place.
            if (file == null)
                throw new Exception(string.Format("Error. Json: {0} - not found in resources.", grenadeJsonPath));
            if (String.IsNullOrEmpty(file.text))
                throw new System.Exception("Error. Json file is empty.");

            // Replaces the whole dictionary rather than merging into it.
            _grenadeDatas = LitJson.JsonMapper.ToObject<Dictionary<string, GrenadeData>>(file.text);
        }

        public GrenadeData GetGrenadeData(string grenadeKey)
        {
            if (_grenadeDatas == null)
                throw new Exception("Error. Data not loaded.");
            if (!_grenadeDatas.ContainsKey(grenadeKey))
                throw new Exception(string.Format("Error. Not found data for ammoKey: {0}", grenadeKey));
            return _grenadeDatas[grenadeKey];
        }

        public IEnumerable<GrenadeData> GetAllGrenadeData()
        {
            if (_grenadeDatas == null)
                throw new Exception("Error. Data not loaded.");
            // Returns the dictionary's live values collection, which follows later reloads of the
            // same dictionary only until LoadData assigns a new one.
            return _grenadeDatas.Values;
        }

        public string GetRandomGrenadeKey()
        {
            // Sorting by a fresh random value per entry picks one at random; the result is the
            // record's Name field, which need not equal its dictionary key.
            return _grenadeDatas.OrderBy(a=> UnityEngine.Random.value).FirstOrDefault().Value.Name;
        }
    }

    public class GrenadeFactory : IGrenadeFactory
    {
        private readonly IGrenadeDataProvider _dataProvider;

        public GrenadeFactory(IGrenadeDataProvider dataProvider){
            this._dataProvider = dataProvider;
        }

        public IGrenade CreateGrenade(string key)
        {
            // With GrenadeDataProvider, an unknown key or unloaded data throws here instead of
            // returning null.
            GrenadeData data = _dataProvider.GetGrenadeData(key);
            return new Grenade(data);
        }
    }

}
