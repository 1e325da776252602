/*
 * Airplane spawn points as a logic object. It offers a random pick, a point chosen relative to a
 * given Vector3 position, a lookup by string name, and the full set, after Initialize.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Survival.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderAirplane :
        ILogic<ESpawnPointProviderAirplaneLogicUnit>
    {
        void Initialize();
        SpawnPointInfo GetRandomAirplaneSpawnPoint();
        SpawnPointInfo GetFarAirplaneSpawnPoint(Vector3 position);
        SpawnPointInfo GetSpawnPointById(string name);
        IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
    }
}
