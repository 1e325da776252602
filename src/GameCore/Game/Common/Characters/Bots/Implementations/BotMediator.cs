/*
 * Keeps the registered bots in a dictionary keyed by bot id. Every removal path calls Destroy on
 * the bot before dropping its entry, and HideAllBots hides avatars and weapons without
 * unregistering anything.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Bots.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Implementations
{
    public class BotMediator : IBotMediator
    {
        private readonly IDictionary<int, IBot> _bots;
        
        public BotMediator()
        {
            _bots = new Dictionary<int, IBot>();
        }
        
        public int BotCounts => _bots.Count;
        
        public void AddBot(IBot bot)
        {
            // A second bot whose id is already present is ignored, and the first one stays
            // registered.
            if (_bots.ContainsKey(bot.Id) == false)
            {
                _bots.Add(bot.Id, bot);
            }
        }

        public void RemoveBot(IBot bot)
        {
            if (_bots.ContainsKey(bot.Id))
            {
                bot.Destroy();
                _bots.Remove(bot.Id);
            }
        }

        public void RemoveBot(int id)
        {
            if (_bots.ContainsKey(id))
            {
                _bots[id].Destroy();
                _bots.Remove(id);
            }
        }

        public void RemoveRandomBot()
        {
            if (_bots.Count > 0)
            {
                // Takes the first entry in the dictionary's enumeration order, which Dictionary
                // does not specify.
                var bot = _bots.FirstOrDefault();
                bot.Value.Destroy();
                _bots.Remove(bot.Key);
            }
        }

        public void RemoveAllBots()
        {
            foreach (var bot in _bots)
            {
                bot.Value.Destroy();
            }
            
            _bots.Clear();
        }
        
        public IEnumerable<IBot> GetBots()
        {
            // Values is a live view of the dictionary, so callers see later additions and removals
            // and must not add or remove bots while enumerating it.
            return _bots.Values;
        }

        public IBot GetBotById(int id)
        {
            // Returns null for an unknown id instead of throwing.
            return _bots.ContainsKey(id) ? _bots[id] : null;
        }

        public void HideAllBots()
        {
            foreach (var bot in _bots.Values)
            {
                bot.ControllersContainer.AvatarController.SetVisible(false);
                bot.WeaponsContainer.SetWeaponsVisibleState(false);
            }
        }
    }
}
