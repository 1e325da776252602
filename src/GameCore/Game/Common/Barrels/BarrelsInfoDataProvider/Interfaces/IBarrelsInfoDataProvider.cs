/*
 * Declares a provider that loads barrel data from an asset path and returns the data for a given
 * barrel type.
 */
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data;
using GameCore.Game.Common.Barrels.Enums;

namespace GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces
{
    public interface IBarrelsInfoDataProvider
    {
        void LoadData(string assetPath);
        BarrelsData GetBarrelData(EBarrelType barrelType);
    }
}
