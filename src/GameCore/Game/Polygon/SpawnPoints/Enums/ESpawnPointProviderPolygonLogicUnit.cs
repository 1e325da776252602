/*
 * Polygon spawn provider logic units, all with access type All. GetPoints returns a SpawnPointInfo
 * array, and the Send...FromView units pass string arrays for player, drop item, area and stand
 * points.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Polygon.SpawnPoints.Enums
{
    public enum ESpawnPointProviderPolygonLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(SpawnPointInfo[]))]
        GetPoints,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string[]))]
        SendPlayerPointFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string[]))]
        SendDropItemsPointsFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string[]))]
        SendAreaPointsFromView,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string[]))]
        SendStandPointsFromView,

        /// <summary>
        /// Way groups arrive as a jagged string[][], the only two-level payload here, in line with
        /// the nested lists that ISpawnPointProviderPolygon.GetAllWayPointsGroups returns.
        /// </summary>
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, Parameter = typeof(string[][]))]
        SendWayGroupsPointsFromView
    }
}
