/*
 * Contract whose Initialize is given a character and whose CalculateReward returns an integer
 * reward.
 */
using GameCore.Game.Common.Characters.Interfaces;

namespace GameCore.Game.Common.RewardCalculator.Interfaces
{
    public interface IRewardCalculator
    {
        void Initialize(ICharacter player);
        int CalculateReward();
    }
}
