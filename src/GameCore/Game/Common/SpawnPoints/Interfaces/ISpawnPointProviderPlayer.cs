/*
 * Player spawn provider: shared provider contract plus binder logic for player units.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.SpawnPoints.Enums;

namespace GameCore.Game.Common.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderPlayer :
        ISpawnPointProvider,
        ILogic<ESpawnPointProviderPlayerLogicUnit>
    {
    }
}
