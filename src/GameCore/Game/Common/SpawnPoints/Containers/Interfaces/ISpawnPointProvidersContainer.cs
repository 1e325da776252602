/*
 * Groups six spawn point providers behind read-only properties, so callers reach each one through
 * a single container. Initialize is the container's only method.
 */
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Interfaces;

namespace GameCore.Game.Common.SpawnPoints.Containers.Interfaces
{
    public interface ISpawnPointProvidersContainer
    {
        ISpawnPointProviderPlayer SpawnPointProviderPlayer { get; }
        ISpawnPointProviderDropItem SpawnPointProviderDropItem { get; }
        ISpawnPointProviderLandingArea SpawnPointProviderLandingArea { get; }
        ISpawnPointProviderAirplane SpawnPointProviderAirplane { get; }
        ISpawnPointProviderWalkingCamera SpawnPointProviderWalkingCamera { get; }
        ISpawnPointProviderBarrels SpawnPointProviderBarrels { get; }

        void Initialize();
    }
}
