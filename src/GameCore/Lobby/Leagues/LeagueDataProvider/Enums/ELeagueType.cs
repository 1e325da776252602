/*
 * League tiers in declared order, with NoLeagueYet as value zero and the default.
 */
namespace GameCore.Lobby.Leagues.LeagueDataProvider.Enums
{
    public enum ELeagueType
    {
        NoLeagueYet,
        Bronze,
        Silver,
        Gold,
        Platinum,
        Diamond,
        Royal
    }
}
