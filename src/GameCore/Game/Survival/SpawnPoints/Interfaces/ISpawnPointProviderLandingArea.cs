/*
 * Joins the shared spawn point provider contract with landing-area logic units and adds no members
 * of its own.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Enums;

namespace GameCore.Game.Survival.SpawnPoints.Interfaces
{
    public interface ISpawnPointProviderLandingArea :
        ISpawnPointProvider,
        ILogic<ESpawnPointProviderLandingAreaLogicUnit>
    {
    }
}
