/*
 * Walking-camera spawn provider as a logic object over its enum. It offers Initialize, a random
 * pick and a lookup of a point by string id.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.SpawnPoints.Enums;

namespace GameCore.Game.Common.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderWalkingCamera :
        ILogic<ESpawnPointProviderWalkingCameraLogicUnit>
    {
        void Initialize();
        SpawnPointInfo GetRandomAirplaneSpawnPoint();
        SpawnPointInfo GetSpawnPointById(string id);
    }
}
