/*
 * Single logic unit, GetSpawnPoints, with access type All; it takes no parameter and returns one
 * SpawnPointInfo.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Common.SpawnPoints.Enums
{
    public enum ESpawnPointProviderBarrelsLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(SpawnPointInfo))]
        GetSpawnPoints
    }
}
