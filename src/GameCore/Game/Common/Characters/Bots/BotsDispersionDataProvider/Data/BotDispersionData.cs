/*
 * Holds one dispersion rule read from JSON: a games-count threshold and its percent.
 */
namespace GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Data
{
    public class BotDispersionData
    {
        public int GamesCount { get; set; }
        public int DispersionPercent { get; set; }
    }
}
