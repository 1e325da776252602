/*
 * Tries a random join for the game mode and SQL filter first, and creates a room only when that
 * fails. Both collaborators must be set before JoinOrCreateRoom, or the call dereferences null.
 */
using System;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonMatchmaking<T> : MonoBehaviour, INetworkMatchmaking<T> where T : struct
    {
        private INetworkRoomJoiner<T> _roomJoiner;
        private INetworkRoomCreator<T> _roomCreator;

        public void SetNetworkRoomJoiner(INetworkRoomJoiner<T> networkRoomJoiner)
        {
            _roomJoiner = networkRoomJoiner;
        }

        public void SetNetworkRoomCreator(INetworkRoomCreator<T> networkRoomCreator)
        {
            _roomCreator = networkRoomCreator;
        }

        public void JoinOrCreateRoom(string mapKey, int maxPlayers, T gameMode,
            string sqlFilter, int elo, int abTestTimeGroupId, Action<bool> resultCallback)
        {
            _roomJoiner.JoinToRandomRoom(gameMode, sqlFilter, joined =>
            {
                if (joined)
                    resultCallback?.Invoke(true);
                else
                    _roomCreator.CreateJoinRoom(null, mapKey, maxPlayers, gameMode, elo, abTestTimeGroupId, resultCallback);
            });
        }
    }
}
