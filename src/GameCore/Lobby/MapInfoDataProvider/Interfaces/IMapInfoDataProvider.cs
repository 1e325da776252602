/*
 * Loads map info from an asset path and returns the map keys, all map info, or the info for one
 * EMapType.
 */
using General.Enums;
using GameCore.Lobby.MapInfoDataProvider.Data;
using System.Collections.Generic;

namespace GameCore.Lobby.MapInfoDataProvider.Interfaces
{
    public interface IMapInfoDataProvider
    {
        void LoadData(string mapInfoAssetPath);
        IEnumerable<EMapType> GetAllMapsKeys();
        IEnumerable<MapInfoData> GetAllMapsInfo();
        MapInfoData GetMapInfo(EMapType mapKey);
    }
}
