/*
 * Computes the end-of-battle reward as a per-kill rate times the player's kills plus a flat battle
 * reward; both values are read from config in Initialize, which must be called before
 * CalculateReward.
 */
using Engine.Extensions.ConfigsProvider.Interfaces;
using General.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.RewardCalculator.Interfaces;

namespace GameCore.Game.Deathmatch.RewardCalculator.Implementations
{
    public class RewardCalculatorDeathmatch : IRewardCalculator
    {
        private readonly IConfigsProvider<EConfigProperty> _configsProvider;
    
        private int _killRate;
        private int _battleReward;
        private ICharacter _player;

        public RewardCalculatorDeathmatch(IConfigsProvider<EConfigProperty> configsProvider)
        {
            _configsProvider = configsProvider;
        }

        public void Initialize(ICharacter player)
        {
            _player = player;
            _killRate = _configsProvider.GetIntegerValue(EConfigProperty.DeathmatchKillRate);
            _battleReward = _configsProvider.GetIntegerValue(EConfigProperty.DeathmatchDefaultBattleReward);
        }
        
        public int CalculateReward()
        {
            // For example, a rate of 10, 4 kills and a base of 50 give 10 * 4 + 50 = 90.
            return (_killRate * _player.StatisticContainer.Kills) + _battleReward;
        }
    }
}
