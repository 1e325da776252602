/*
 * Declares a bot registry: add, remove by instance, by id, at random or all, count, list, look up
 * by id, and hide all bots.
 */
using System.Collections.Generic;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotMediator
    {
        void AddBot(IBot bot);
        void RemoveBot(IBot bot);
        void RemoveBot(int id);
        void RemoveRandomBot();
        void RemoveAllBots();
        int BotCounts { get; }
        IEnumerable<IBot> GetBots();
        IBot GetBotById(int id);
        void HideAllBots();
    }
}
