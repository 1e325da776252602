/*
 * Data class for league list elements; it declares no members.
 */
namespace GameCore.Lobby.Leagues
{
    public class LeagueElementData
    {
    }
}
