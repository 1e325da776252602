/*
 * Runs the bot lifecycle for deathmatch and survival. Each create method follows the same
 * pipeline: the factory makes the bot, the builder equips it for the mode, the spawner places it
 * and the mediator records it. Counting, lookup and removal all delegate to the mediator.
 * Deathmatch bots get a respawn hook before their first spawn, while survival bots get none and
 * are placed in the landing area.
 */
using System.Collections.Generic;
using General.Enums;
using GameCore.Game.Common.Characters.Bots.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotManager : IBotManager
    {
        private readonly IBotSpawner _botSpawner;
        private readonly IBotFactory _botFactory;
        private readonly IBotBuilder _botBuilder;
        private readonly IBotMediator _botMediator;

        public BotManager(IBotSpawner botSpawner,
            IBotFactory botFactory, 
            IBotBuilder botBuilder, 
            IBotMediator botMediator)
        {
            _botSpawner = botSpawner;
            _botFactory = botFactory;
            _botBuilder = botBuilder;
            _botMediator = botMediator;
        }
        
        public int BotsCount => _botMediator.BotCounts;

        /// <summary>
        /// The factory always makes a local bot here; isLocal reaches only the builder.
        /// </summary>
        public IBot CreateSpawnDetmatchBot(bool isLocal)
        {
            var bot = _botFactory.CreateLocalBot(EGameMode.Deathmatch);
            _botBuilder.BuildDetmatchBot(bot, isLocal);
            _botSpawner.ConfigureBotRespawn(bot);
            // The first spawn passes false, so it starts without invulnerability; only respawns
            // started by the death hook pass true.
            _botSpawner.SpawnBot(bot,false);
            _botMediator.AddBot(bot);
            return bot;
        }

        /// <summary>
        /// The id is used only on the remote branch; a local bot takes whatever id the factory
        /// assigns.
        /// </summary>
        public IBot CreateSpawnDetmatchBot(int id, bool isLocal)
        {
            var bot = isLocal
                ? _botFactory.CreateLocalBot(EGameMode.Deathmatch)
                : _botFactory.CreateRemoteBot(id, EGameMode.Deathmatch);
            _botBuilder.BuildDetmatchBot(bot, isLocal);
            _botSpawner.ConfigureBotRespawn(bot);
            _botSpawner.SpawnBot(bot,false);
            _botMediator.AddBot(bot);
            return bot;
        }

        public IBot CreateSpawnSurvivalBot()
        {
            var bot = _botFactory.CreateLocalBot(EGameMode.Survival);
            _botBuilder.BuildSurvivalBot(bot);
            // No respawn hook is attached on the survival path, so a death does not reschedule a
            // spawn from here.
            _botSpawner.SpawnBotInLangingArea(bot);
            _botMediator.AddBot(bot);
            return bot;
        }

        public IBot CreateSpawnSurvivalBot(int id, bool isLocal)
        {
            var bot = isLocal ? _botFactory.CreateLocalBot(EGameMode.Survival) : _botFactory.CreateRemoteBot(id, EGameMode.Survival);
            _botBuilder.BuildSurvivalBot(bot);
            _botSpawner.SpawnBotInLangingArea(bot);
            _botMediator.AddBot(bot);
            return bot;
        }
        
        public void RemoveRandomBot()
        {
            _botMediator.RemoveRandomBot();
        }

        public void RemoveAllBots()
        {
            _botMediator.RemoveAllBots();
        }

        public void RemoveBot(int id)
        {
            _botMediator.RemoveBot(id);
        }

        public IEnumerable<IBot> GetBots()
        {
            return _botMediator.GetBots();
        }

        public IBot GetBotById(int id)
        {
            return _botMediator.GetBotById(id);
        }
    }
}
