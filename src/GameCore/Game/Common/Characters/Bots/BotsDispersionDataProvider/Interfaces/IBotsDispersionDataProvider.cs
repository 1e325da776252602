/*
 * Loads dispersion data from an asset path and returns a dispersion value for a games count.
 */
namespace GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces
{
    public interface IBotsDispersionDataProvider
    {
        void LoadData(string assetPath);
        float GetDispersion(int gamesCount);
    }
}
