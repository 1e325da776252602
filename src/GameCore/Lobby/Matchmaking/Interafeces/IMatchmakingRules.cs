/*
 * Builds a SQL filter string from a game mode and a maximum player count.
 */
using General.Enums;

namespace GameCore.Lobby.Matchmaking.Interafeces
{
    public interface IMatchmakingRules
    {
        string GetSqlFilter(EGameMode gameMode, int maxPlayers);
    }
}
