/*
 * Loads map descriptions from a JSON text asset into a dictionary keyed by map type and answers
 * lookups from it. LoadData must run first, because until it has, the key and single-map lookups
 * throw. Each successful LoadData call replaces the whole storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using GameCore.CDB.Enums;
using GameCore.Lobby.MapInfoDataProvider.Data;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using General.Enums;
using LitJson;
using UnityEngine;

namespace GameCore.Lobby.MapInfoDataProvider.Controllers
{
    public class MapInfoDataProvider : IMapInfoDataProvider
    {
        private readonly IUnityResourceProvider _resourceProvider;

        private IDictionary<EMapType, MapInfoData> _mapInfoDataStorage;

        public MapInfoDataProvider(IUnityResourceProvider resourceProvider)
        {
            _resourceProvider = resourceProvider;
        }

        public void LoadData(string mapInfoAssetPath)
        {
            var jsonFile = _resourceProvider.LoadAsset<TextAsset>(mapInfoAssetPath);
            // A missing asset stops loading here, before any parsing, and leaves the previous
            // storage as it was.
            if (jsonFile == null)
            {
                throw new Exception(string.Format("Error. MapInfoData in assetPath: {0} - not found!", mapInfoAssetPath));
            }

            var mapInfos = JsonMapper.ToObject<List<MapInfoData>>(jsonFile.text);
            // Each entry's Key string must match an EMapType name exactly, or Enum.Parse throws.
            // Two entries with the same key make ToDictionary throw. In both cases the storage
            // keeps its previous value.
            _mapInfoDataStorage = mapInfos.ToDictionary(k => (EMapType)Enum.Parse(typeof(EMapType), k.Key), v => v);
        }

        public IEnumerable<EMapType> GetAllMapsKeys()
        {
            if (_mapInfoDataStorage == null)
                throw new Exception("Error. LoadData() not called. Collection is empty.");

            return _mapInfoDataStorage.Keys;
        }

        public IEnumerable<MapInfoData> GetAllMapsInfo()
        {
            return _mapInfoDataStorage.Values;
        }

        public MapInfoData GetMapInfo(EMapType mapKey)
        {
            if (_mapInfoDataStorage == null)
                throw new Exception("Error. LoadData() not called. Collection is empty.");

            if (!_mapInfoDataStorage.ContainsKey(mapKey))
            {
                throw new Exception(string.Format("Error. Null reference to MapInfoData. {0} - not found.", mapKey));
            }

            return _mapInfoDataStorage[mapKey];
        }
    }
}
