/*
 * Text flags for a room's closed state: Open is FALSE and Closed is TRUE.
 */
namespace GameCore.Lobby.RoomSelector.Common
{
    public static class RoomClosedFlag
    {
        public const string Open = "FALSE";
        public const string Closed = "TRUE";
    }
}
