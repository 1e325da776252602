/*
 * Declares a provider of spawn points for weapon objects that has a separate Initialize step.
 * GetAllSpawnPoints returns the points as an enumerable sequence.
 */
using Engine.LBV.Interfaces;
using GameCore.Base.SpawnPointsProviderWeaponObjects.Enums;
using System.Collections.Generic;

namespace GameCore.Base.SpawnPointsProviderWeaponObjects.Interfaces
{
    public interface ISpawnPointProviderWeaponObjects : ILogic<ESpawnPointProviderWeaponObjectsLogicUnit>
    {
        void Initialize();
        IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
    }
}
