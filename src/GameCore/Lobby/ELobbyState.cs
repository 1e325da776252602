/*
 * Two-state lobby flag, Normal or Blocked; Normal is value zero and therefore the default.
 */
namespace GameCore.Lobby
{
    public enum ELobbyState
    {
        Normal,
        Blocked
    }
}
