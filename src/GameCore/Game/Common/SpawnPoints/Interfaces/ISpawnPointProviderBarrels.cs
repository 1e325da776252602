/*
 * Barrel spawn provider: shared provider contract plus binder logic for barrel logic units.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.SpawnPoints.Enums;

namespace GameCore.Game.Common.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderBarrels :
        ISpawnPointProvider,
        ILogic<ESpawnPointProviderBarrelsLogicUnit>
    {
    }
}
