/*
 * Builds a text filter for room search. It matches rooms where C4 is FALSE, C2 equals the game
 * mode's name, C5 lies within a window around the player's internal danger value, and C7 equals
 * the player's A/B test group.
 */
using General.ABTests.Interfaces;
using General.Enums;
using GameCore.Lobby.Matchmaking.Interafeces;
using GameCore.Shared;

namespace Lobby.Matchmaking.Implematations
{
    public class EloMatchmakingRules : IMatchmakingRules
    {
        public const int AvailableEloDelta = 500;

        private readonly SharedData _sharedData;
        private readonly IABTestLandingAreaTime _aBTestLandingAreaTime;        

        public EloMatchmakingRules(SharedData sharedData,
            IABTestLandingAreaTime aBTestLandingAreaTime)
        {
            _sharedData = sharedData;
            _aBTestLandingAreaTime = aBTestLandingAreaTime;
        }

        public string GetSqlFilter(EGameMode gameMode, int maxPlayers)
        {
            // Half the delta is applied on each side: with an internal danger of 1200, C5 must be
            // above 950 and below 1450.
            int eloDelta = AvailableEloDelta / 2;
            return
                string.Format("{0} = 'FALSE' ", "C4") +
                string.Format("AND {0} == '{1}' ", "C2", gameMode) +
                string.Format("AND {0} > {1} ", "C5", _sharedData.PlayerDangerInternal - eloDelta) +
                string.Format("AND {0} < {1} ", "C5", _sharedData.PlayerDangerInternal + eloDelta) +
                string.Format("AND {0} = {1}", "C7", _aBTestLandingAreaTime.GroupId);
        }
    }
}
