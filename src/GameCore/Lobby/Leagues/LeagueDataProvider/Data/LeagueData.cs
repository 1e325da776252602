/*
 * Holds one league's settings as read from the leagues JSON: the league type, a value range from
 * LowValue to HighValue with both ends included, and the currency type and amount of its reward.
 */
using General.Enums;
using GameCore.Lobby.Leagues.LeagueDataProvider.Enums;

namespace GameCore.Lobby.Leagues.LeagueDataProvider.Data
{
    //--------------------------------------------------------------------------
    public class LeagueData
    {
        //----------------------------------------------------------------------
        public ELeagueType LeagueType { get; set; }
        public int LowValue { get; set; }
        public int HighValue { get; set; }
        public ECurrencyType RewardType { get; set; }
        public int RewardValue { get; set; }
    }
}
