/*
 * Spawn point source set up by Initialize. It returns one random point, random points filtered by
 * a minDistance argument (singly or a requested count), or all points.
 */
using System.Collections.Generic;

namespace GameCore.Game.Common.SpawnPoints.Interfaces
{
    public interface ISpawnPointProvider
    {
        void Initialize();
        SpawnPointInfo GetRandomSpawnPoint();
        SpawnPointInfo GetRandomFreeSpawnPoint(float minDistance);
        IEnumerable<SpawnPointInfo> GetRandomFreeSpawnPoints(int count, float minDistance);
        IEnumerable<SpawnPointInfo> GetAllSpawnPoints();
    }
}
