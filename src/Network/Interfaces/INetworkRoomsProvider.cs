/*
 * Returns an enumeration of INetworkRoomInfo entries that describe rooms.
 */
using System.Collections.Generic;
using Network.Interfaces.Data;

namespace Network.Interfaces {
    public interface INetworkRoomsProvider {
        IEnumerable<INetworkRoomInfo> GetRooms();
    }
}
