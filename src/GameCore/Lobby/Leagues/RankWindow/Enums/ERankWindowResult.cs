/*
 * Result reported by the rank window, Open or Close, with Open as value zero.
 */
namespace GameCore.Lobby.Leagues.RankWindow.Enums
{
    public enum ERankWindowResult
    {
        Open,
        Close
    }
}
