/*
 * Declares bot management. It creates and spawns deathmatch or survival bots, with or without an
 * explicit id. It removes one bot at random, one by id or all of them, and lists, counts and looks
 * up bots by id.
 */
using System.Collections.Generic;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotManager
    {
        int BotsCount { get; }

        IBot CreateSpawnDetmatchBot(bool isLocal);
        IBot CreateSpawnDetmatchBot(int id, bool isLocal);
        IBot CreateSpawnSurvivalBot();
        IBot CreateSpawnSurvivalBot(int id, bool isLocal);

        void RemoveRandomBot();
        void RemoveAllBots();
        void RemoveBot(int id);

        IEnumerable<IBot> GetBots();

        IBot GetBotById(int id);
    }
}
