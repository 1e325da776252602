/*
 * Single GetSpawnPoints unit for the airplane spawn provider; it takes no parameter and returns
 * one SpawnPointInfo.
 */
using Engine.LBV.Enums;
using GameCore.LogicStructure;

namespace GameCore.Game.Survival.SpawnPoints.Enums
{
    public enum ESpawnPointProviderAirplaneLogicUnit
    {
        [LogicUnitData(AccessType = ELogicUnitAccessType.All, ReturnType = typeof(SpawnPointInfo))]
        GetSpawnPoints
    }
}
