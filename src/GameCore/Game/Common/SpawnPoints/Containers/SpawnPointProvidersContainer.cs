/*
 * Groups the six spawn point providers injected in the constructor and exposes each one through a
 * read-only property. Initialize calls their Initialize methods in a fixed order: player, drop
 * item, landing area, airplane, walking camera, barrels. The barrel and player providers shown
 * here raise a binder event in Initialize, so their binders have to be set up before this call.
 */
using GameCore.Game.Common.SpawnPoints.Containers.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Interfaces;

namespace GameCore.Game.Common.SpawnPoints.Containers
{
    public class SpawnPointProvidersContainer : ISpawnPointProvidersContainer
    {
        public SpawnPointProvidersContainer(ISpawnPointProviderPlayer spawnPointProviderPlayer,
            ISpawnPointProviderDropItem spawnPointProviderDropItem,
            ISpawnPointProviderLandingArea spawnPointProviderLandingArea,
            ISpawnPointProviderAirplane spawnPointProviderAirplane,
            ISpawnPointProviderWalkingCamera spawnPointProviderWalkingCamera,
            ISpawnPointProviderBarrels spawnPointProviderBarrels)
        {
            SpawnPointProviderPlayer = spawnPointProviderPlayer;
            SpawnPointProviderDropItem = spawnPointProviderDropItem;
            SpawnPointProviderLandingArea = spawnPointProviderLandingArea;
            SpawnPointProviderAirplane = spawnPointProviderAirplane;
            SpawnPointProviderWalkingCamera = spawnPointProviderWalkingCamera;
            SpawnPointProviderBarrels = spawnPointProviderBarrels;
        }

        public ISpawnPointProviderPlayer SpawnPointProviderPlayer { get; }
        public ISpawnPointProviderDropItem SpawnPointProviderDropItem { get; }
        public ISpawnPointProviderLandingArea SpawnPointProviderLandingArea { get; }
        public ISpawnPointProviderAirplane SpawnPointProviderAirplane { get; }
        public ISpawnPointProviderWalkingCamera SpawnPointProviderWalkingCamera { get; }
        public ISpawnPointProviderBarrels SpawnPointProviderBarrels { get; }

        /// <summary>
        /// Each call finishes before the next one starts; an exception from one provider leaves the
        /// providers after it uninitialized.
        /// </summary>
        public void Initialize()
        {
            SpawnPointProviderPlayer.Initialize();
            SpawnPointProviderDropItem.Initialize();
            SpawnPointProviderLandingArea.Initialize();
            SpawnPointProviderAirplane.Initialize();
            SpawnPointProviderWalkingCamera.Initialize();
            SpawnPointProviderBarrels.Initialize();
        }
    }
}
