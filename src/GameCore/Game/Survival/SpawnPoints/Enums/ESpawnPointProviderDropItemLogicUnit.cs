/*
 * Single GetSpawnPoints unit for the drop item spawn provider; it takes no parameter and returns
 * one SpawnPointInfo.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Survival.SpawnPoints.Enums
{
    public enum ESpawnPointProviderDropItemLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(SpawnPointInfo))]
        GetSpawnPoints
    }
}
