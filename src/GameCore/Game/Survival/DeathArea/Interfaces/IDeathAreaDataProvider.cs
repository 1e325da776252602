/*
 * Loads death area data from a JSON path and returns step data by integer index.
 */
using GameCore.Game.Survival.DeathArea.Data;

namespace GameCore.Game.Survival.DeathArea.Interfaces
{
    public interface IDeathAreaDataProvider
    {
        void LoadData(string jsonPath);
        DeathAreaStepData GetStepData(int index);
    }
}
