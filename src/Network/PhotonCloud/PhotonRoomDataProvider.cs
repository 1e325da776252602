/*
 * Reads the current room's name, map key and game mode from Photon. It returns an empty string or
 * default(T) when there is no room or the property is missing.
 */
using System;
using Network.Constants;
using Network.Interfaces;

namespace Network.PhotonCloud
{
    public class PhotonRoomDataProvider<T> : INetworkRoomDataProvider<T> where T : struct
    {
        public string GetMapKey()
        {
            var room = PhotonNetwork.room;
            return room != null ? room.CustomProperties[RoomPropertyKeys.MapKey] as string ?? string.Empty : string.Empty;
        }

        public string GetRoomName()
        {
            var room = PhotonNetwork.room;
            return room != null ? room.Name : string.Empty;
        }

        public T GetGameMode()
        {
            var room = PhotonNetwork.room;
            var value = room != null ? room.CustomProperties[RoomPropertyKeys.GameMode] : null;

            // A value already of type T is used as is. Otherwise the text is parsed as an enum
            // name, so the string PhotonRoomCreator writes parses back, and unknown text gives
            // default(T).
            if (value is T mode)
                return mode;

            return value != null && Enum.TryParse(value.ToString(), out T parsed) ? parsed : default(T);
        }
    }
}
