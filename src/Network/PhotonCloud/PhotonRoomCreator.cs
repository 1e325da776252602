/*
 * Creates and joins an open, visible room carrying map, game mode, a closed flag, elo and AB group
 * as lobby-listed custom properties, then reports one bool result. The callback is stored until
 * OnJoinedRoom or OnPhotonCreateRoomFailed. Finish clears it before invoking, so only the first
 * outcome reaches the caller.
 */
using System;
using ExitGames.Client.Photon;
using GameCore.Lobby.RoomSelector.Common;
using Network.Constants;
using Network.Interfaces;
using Photon;

namespace Network.PhotonCloud
{
    public class PhotonRoomCreator<T> : PunBehaviour, INetworkRoomCreator<T> where T : struct
    {
        private Action<bool> _onResult;

        public void CreateJoinRoom(string roomName, string mapKey, int maxPlayers, T gameMode,
            int elo, int abTestTimeGroupId, Action<bool> onResultCallback)
        {
            _onResult = onResultCallback;

            var options = new RoomOptions
            {
                IsOpen = true,
                IsVisible = true,
                MaxPlayers = (byte)Math.Clamp(maxPlayers, 0, byte.MaxValue),
                CustomRoomProperties = new Hashtable
                {
                    { RoomPropertyKeys.MapKey, mapKey },
                    { RoomPropertyKeys.GameMode, gameMode.ToString() },
                    { RoomPropertyKeys.Closed, RoomClosedFlag.Open },
                    { RoomPropertyKeys.Danger, elo },
                    { RoomPropertyKeys.ABGroup, abTestTimeGroupId }
                },
                CustomRoomPropertiesForLobby = RoomPropertyKeys.ListedInLobby
            };

            // A false return means the request was not sent, so it fails right away.
            if (!PhotonNetwork.CreateRoom(roomName, options, null))
                Finish(false);
        }

        public override void OnJoinedRoom()
        {
            Finish(true);
        }

        public override void OnPhotonCreateRoomFailed(object[] codeAndMsg)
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
