/*
 * Maps a Photon lobby RoomInfo to NetworkRoomInfo. The room counts as closed when Photon marks it
 * not open or its closed property equals RoomClosedFlag.Closed. A missing map key gives an empty
 * string.
 */
using GameCore.Lobby.RoomSelector.Common;
using Network.Common.Data;
using Network.Constants;
using Network.Interfaces.Data;
using Network.Interfaces.Factories;

namespace Network.PhotonCloud
{
    public class PhotonRoomInfoFactory : INetworkRoomInfoFactory<RoomInfo>
    {
        public INetworkRoomInfo Create(RoomInfo room)
        {
            var mapKey = room.CustomProperties[RoomPropertyKeys.MapKey] as string ?? string.Empty;
            var closed = !room.IsOpen || RoomClosedFlag.Closed.Equals(room.CustomProperties[RoomPropertyKeys.Closed]);

            return new NetworkRoomInfo(room.Name, room.Name, mapKey, room.MaxPlayers, room.PlayerCount, closed);
        }
    }
}
