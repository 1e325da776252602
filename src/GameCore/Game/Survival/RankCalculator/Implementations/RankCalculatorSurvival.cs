/*
 * Works out the local player's finishing place in a survival round from the alive counter, looking
 * up the local character lazily and caching it.
 */
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.RankCalculator.Interfaces;
using GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using System.Linq;

namespace GameCore.Game.Survival.RankCalculator.Implementations
{
    public class RankCalculatorSurvival : IRankCalculator
    {
        private readonly IAliveCounterBehavior _aliveCounterBehavior;
        private readonly ICharactersStorage _charactersStorage;
        private ICharacter _localPlayer;

        public RankCalculatorSurvival(IAliveCounterBehavior aliveCounterBehavior, ICharactersStorage charactersStorage)
        {
            _aliveCounterBehavior = aliveCounterBehavior;
            _charactersStorage = charactersStorage;
        }

        /// <summary>
        /// While the lookup returns null the cache stays null, so the storage is queried again on
        /// each access.
        /// </summary>
        private ICharacter Player => _localPlayer ?? (_localPlayer = _charactersStorage.GetLocalCharacter());

        public int CalculateRank()
        {
            // Sole survivor check: with exactly one alive and that one being the local player, the
            // rank is 1.
            if(_aliveCounterBehavior.CurrentAlive == 1 && _aliveCounterBehavior.GetAliveCharacters().FirstOrDefault() == Player)
            {
                return 1;
            }

            // An alive player ranks at the current alive count. A dead or missing player ranks one
            // below it: with 5 still alive after the player's death, the result is 6.
            return Player != null && Player.Model.IsLive ? _aliveCounterBehavior.CurrentAlive : _aliveCounterBehavior.CurrentAlive + 1;
        }
    }
}
