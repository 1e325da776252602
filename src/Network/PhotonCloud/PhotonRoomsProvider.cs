/*
 * Returns Photon's current lobby room list converted through PhotonRoomInfoFactory. It is copied
 * into an array, so later list updates do not change a returned result.
 */
using System.Collections.Generic;
using System.Linq;
using Network.Interfaces;
using Network.Interfaces.Data;
using Network.Interfaces.Factories;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonRoomsProvider : MonoBehaviour, INetworkRoomsProvider
    {
        private readonly INetworkRoomInfoFactory<RoomInfo> _roomInfoFactory = new PhotonRoomInfoFactory();

        public IEnumerable<INetworkRoomInfo> GetRooms()
        {
            return PhotonNetwork.GetRoomList().Select(_roomInfoFactory.Create).ToArray();
        }
    }
}
