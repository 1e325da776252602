/*
 * Runs a carousel over the enabled maps. It copies the map list from the data provider, moves an
 * index with wrap-around on left and right presses, and pushes the chosen map's data and icon
 * sprite to the view through the binder. BinderInitialize must run before Initialize, because
 * Initialize already sends the first map through the binder. The key of the map last shown is kept
 * for GetCurrentMapKey.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.MapInfoDataProvider.Data;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Lobby.MapSelector.Enums;
using GameCore.Lobby.MapSelector.Interfaces;
using General.Enums;
using UnityEngine;

namespace GameCore.Lobby.MapSelector.Controllers
{
    public class MapSelectorController : IMapSelector, ILogic<EMapSelectorLogicUnit>
    {
        /// <summary>
        /// Prefix of the resource path for map icons; the icon name from the map data is appended
        /// to it.
        /// </summary>
        public const string IconsPath = "MapIcons/";

        private readonly IMapInfoDataProvider _mapInfoDataProvider;
        private readonly IUnityResourceProvider _resourceProvider;

        private IBinder<EMapSelectorLogicUnit> _binder;
        private IList<EMapType> _mapsKeyStorage;
        private IList<MapInfoData> _mapsInfoStorage;

        private int _listIndexer;
        private EMapType _currentMapKey;

        public MapSelectorController(
            IMapInfoDataProvider mapInfoDataProvider,
            IUnityResourceProvider resourceProvider)
        {
            _mapInfoDataProvider = mapInfoDataProvider;
            _resourceProvider = resourceProvider;
        }

        public void BinderInitialize(IBinder<EMapSelectorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMapSelectorLogicUnit.LeftButtonPress, ShowPreviousMapInfo);
            _binder.AddListenerObject(EMapSelectorLogicUnit.RightButtonPress, ShowNextMapInfo);
        }

        public void Initialize()
        {
            _mapsKeyStorage = _mapInfoDataProvider.GetAllMapsKeys().ToList();
            _mapsInfoStorage = new List<MapInfoData>();

            // Carousel order follows the provider's key order, and disabled maps are dropped here,
            // so they are never shown.
            foreach (var mapKey in _mapsKeyStorage)
            {
                var mapInfoData = _mapInfoDataProvider.GetMapInfo(mapKey);
                if(mapInfoData.Enabled)                
                    _mapsInfoStorage.Add(mapInfoData);
            }

            _listIndexer = 0;            
            // Showing index 0 needs at least one enabled map in the list.
            ShowMapInfo(_listIndexer);
        }

        private void ShowPreviousMapInfo(object someObject)
        {
            _listIndexer--;
            if(_mapsInfoStorage.Count == 0)            
                return;
            
            // Wraps to the last map: with three maps, index 0 becomes -1 and is reset to 2.
            if (_listIndexer < 0 || _listIndexer > (_mapsInfoStorage.Count - 1))
                _listIndexer = _mapsInfoStorage.Count - 1;

            ShowMapInfo(_listIndexer);
        }

        private void ShowNextMapInfo(object someObject)
        {
            _listIndexer++;        
            if (_mapsInfoStorage.Count == 0)            
                return;

            // Wraps to the first map: with three maps, index 2 becomes 3 and is reset to 0.
            if (_listIndexer < 0 || _listIndexer > (_mapsInfoStorage.Count - 1))
                _listIndexer = 0;

            ShowMapInfo(_listIndexer);
        }

        private void ShowMapInfo(int listIndexer)
        {
            var mapInfoData = _mapsInfoStorage[listIndexer];
            var mapIcon = _resourceProvider.LoadAsset<Sprite>(IconsPath + mapInfoData.IconName);

            // The key is parsed back from the stored string, so GetCurrentMapKey reports the map
            // last shown.
            _currentMapKey = (EMapType)Enum.Parse(typeof(EMapType), mapInfoData.Key);

            _binder.InvokeEvent(EMapSelectorLogicUnit.ShowMapInfo, mapInfoData);
            _binder.InvokeEvent(EMapSelectorLogicUnit.SetMapIcon, mapIcon);
        }

        public EMapType GetCurrentMapKey()
        {
            return _currentMapKey;
        }
    }
}
