/*
 * Room details that are read-only except MapName, which can also be set, along with player counts
 * and a closed state.
 */
namespace Network.Interfaces.Data {
    public interface INetworkRoomInfo {
        string Id { get; }
        string RoomName { get; }
        string MapKey { get; }
        string MapName { get; set; }
        int MaxPlayers { get; }
        int CountPlayers { get; }
        bool RoomIsClosed { get; }
    }
}
