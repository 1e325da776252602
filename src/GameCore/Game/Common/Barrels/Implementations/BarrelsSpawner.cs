/*
 * Spawns a batch of standard barrels at random free spawn points, asking the provider for a
 * minimum distance of 3 to characters. Each barrel is stored, then the storage's created event is
 * raised once for the batch.
 */
using GameCore.Game.Common.Barrels.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;

namespace GameCore.Game.Common.Barrels.Implementations
{
    public class BarrelsSpawner : IBarrelsSpawner
    {
        private const float MinDistanceToCharacters = 3f;

        private readonly IBarrelsFactory _barrelsFactory;
        private readonly IBarrelsStorage _barrelsStorage;
        private readonly ISpawnPointProviderBarrels _spawnPointProvider;

        public BarrelsSpawner(IBarrelsFactory barrelsFactory, IBarrelsStorage barrelsStorage, ISpawnPointProviderBarrels spawnPointProvider)
        {
            _barrelsFactory = barrelsFactory;
            _barrelsStorage = barrelsStorage;
            _spawnPointProvider = spawnPointProvider;
        }

        public void CreateAndSpawnBarrels(int count)
        {
            // The provider may return fewer points than count; one barrel is made per point
            // returned.
            foreach (var spawnPoint in _spawnPointProvider.GetRandomFreeSpawnPoints(count, MinDistanceToCharacters))
            {
                var barrel = _barrelsFactory.CreateBarrelStart();
                barrel.SetPosition(spawnPoint.Position);
                _barrelsStorage.Add(barrel);
            }

            // Raised even when no barrel was made.
            _barrelsStorage.RaiseOnBarrelsCreated();
        }
    }
}
