/*
 * Keys for the custom room properties written by PhotonRoomCreator and read by the room readers.
 * ListedInLobby is the lobby-visible set, and ClearProperties keeps those keys.
 */
namespace Network.Constants
{
    public static class RoomPropertyKeys
    {
        public const string MapKey = "mapKey";
        public const string GameMode = "C2";
        public const string Closed = "C4";
        public const string Danger = "C5";
        public const string ABGroup = "C7";

        public static readonly string[] ListedInLobby = { MapKey, GameMode, Closed, Danger, ABGroup };
    }
}
