/*
 * Joins either a random room matching a game mode and SQL filter, or a specific room by name. It
 * reports one bool result through a stored callback that Finish clears before invoking. A new call
 * replaces any pending callback, which is then never invoked.
 */
using System;
using ExitGames.Client.Photon;
using Network.Constants;
using Network.Interfaces;
using Photon;

namespace Network.PhotonCloud
{
    public class PhotonRoomJoiner<T> : PunBehaviour, INetworkRoomJoiner<T> where T : struct
    {
        private Action<bool> _onResult;

        public void JoinToRandomRoom(T gameMode, string sqlFilter, Action<bool> resultCallback)
        {
            _onResult = resultCallback;

            // The game mode is matched as its ToString text, the same form PhotonRoomCreator
            // writes.
            var expectedProperties = new Hashtable { { RoomPropertyKeys.GameMode, gameMode.ToString() } };
            // The 0 for expected max players means room size is not filtered. A false return means
            // the request was not sent and fails at once.
            if (!PhotonNetwork.JoinRandomRoom(expectedProperties, 0, MatchmakingMode.FillRoom, null, sqlFilter))
                Finish(false);
        }

        public void JoinToRoom(string roomId, Action<bool> resultCallback)
        {
            _onResult = resultCallback;

            if (!PhotonNetwork.JoinRoom(roomId))
                Finish(false);
        }

        public override void OnJoinedRoom()
        {
            Finish(true);
        }

        public override void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
            Finish(false);
        }

        public override void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
            Finish(false);
        }

        public void Dispose()
        {
            _onResult = null;
        }

        private void Finish(bool result)
        {
            var onResult = _onResult;
            _onResult = null;
            onResult?.Invoke(result);
        }
    }
}
