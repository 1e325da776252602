/*
 * Two walking-camera spawn units. GetSpawnPoints returns one SpawnPointInfo, while
 * GetSpawnPointsFromView returns a SpawnPointInfo array.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Common.SpawnPoints.Enums
{
    public enum ESpawnPointProviderWalkingCameraLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(SpawnPointInfo))]
        GetSpawnPoints,

        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(SpawnPointInfo[]))]
        GetSpawnPointsFromView
    }
}
