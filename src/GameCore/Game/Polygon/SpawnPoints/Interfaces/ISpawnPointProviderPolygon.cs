/*
 * Polygon-mode spawn data. It provides a player point, a random area point and a free stand point
 * filtered by minDistance, full lists of drop item, area and stand points, and grouped way points.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Enums;
using System.Collections.Generic;

namespace GameCore.Game.Polygon.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderPolygon :
        ILogic<ESpawnPointProviderPolygonLogicUnit>
    {
        void Initialize();
        SpawnPointInfo GetPlayerPoint();
        SpawnPointInfo GetRandomAreaPoint();
        SpawnPointInfo GetFreeStandPoint(float minDistance);
        IList<SpawnPointInfo> GetAllDropItemsPoints();
        IList<SpawnPointInfo> GetAllAreaPoints();
        IList<SpawnPointInfo> GetAllStandPoints();
        /// <summary>
        /// Each group is a list of point pairs held as KeyValuePair&lt;SpawnPointInfo,
        /// SpawnPointInfo&gt;. Because it is a list rather than a dictionary, the same key point
        /// may appear in more than one pair.
        /// </summary>
        IList<IList<KeyValuePair<SpawnPointInfo, SpawnPointInfo>>> GetAllWayPointsGroups();
    }
}
