/*
 * Orders all characters by kills descending, then deaths ascending, then assists descending, and
 * returns the 1-based position of the local non-bot character.
 */
using System.Linq;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.RankCalculator.Interfaces;

namespace GameCore.Game.Deathmatch.RankCalculator.Implementations
{
    public class RankCalculatorDeathmatch : IRankCalculator
    {
        private readonly ICharactersStorage _charactersStorage;

        public RankCalculatorDeathmatch(
            ICharactersStorage charactersStorage)
        {
            _charactersStorage = charactersStorage;
        }

        public int CalculateRank()
        {
            var list = _charactersStorage.GetCharacters()
                .OrderByDescending(c => c.StatisticContainer.Kills)
                .ThenBy(c => c.StatisticContainer.Deaths)
                .ThenByDescending(c => c.StatisticContainer.Assists)
                .ToList();
            // If no such character exists, FindIndex gives -1, so the rank is 0; a player third in
            // the order gives index 2 and rank 3.
            var index = list.FindIndex(x => x.IsLocal && !x.IsBot) + 1;
            return index;
        }
    }
}
