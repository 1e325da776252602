/*
 * Configures bot respawn and spawns bots, with an invulnerability flag or in the landing area.
 */
namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotSpawner
    {
        void ConfigureBotRespawn(IBot bot);
        void SpawnBot(IBot bot, bool invulnerability);
        void SpawnBotInLangingArea(IBot bot);
    }
}
