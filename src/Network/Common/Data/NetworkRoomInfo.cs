/*
 * Holds a snapshot of one room for room lists. PhotonRoomInfoFactory fills it from a Photon
 * RoomInfo and passes the room name as both Id and RoomName. Every value except MapName is fixed
 * once constructed.
 */
using Network.Interfaces.Data;

namespace Network.Common.Data
{
    public class NetworkRoomInfo : INetworkRoomInfo
    {
        public NetworkRoomInfo(string id, string roomName, string mapKey, int maxPlayers, int countPlayers, bool roomIsClosed)
        {
            Id = id;
            RoomName = roomName;
            MapKey = mapKey;
            MaxPlayers = maxPlayers;
            CountPlayers = countPlayers;
            RoomIsClosed = roomIsClosed;
        }

        public string Id { get; private set; }
        public string RoomName { get; private set; }
        public string MapKey { get; private set; }
        /// <summary>
        /// MapName is the only settable property and the constructor does not set it, so it stays
        /// null until a caller assigns it.
        /// </summary>
        public string MapName { get; set; }
        public int MaxPlayers { get; private set; }
        public int CountPlayers { get; private set; }
        public bool RoomIsClosed { get; private set; }
    }
}
