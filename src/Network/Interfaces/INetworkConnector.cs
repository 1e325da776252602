/*
 * Connection contract that is configured from a path and given a nickname, then connects to the
 * name server, to a region's game server or to a lobby. Each connect call reports through a
 * success callback and a failure callback, while JoinedInLobby, JoinedInRoom and RoomName expose
 * the current status.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkConnector {
        bool JoinedInLobby { get; }
        bool JoinedInRoom { get; }

        string RoomName { get; }

        void Configure(string configPath);
        void SetNickname(string playerNickname);

        void ConnectToNameServer(Action onConnectedComplete, Action onFailConnect);
        void ConnectToGameServer(CloudRegionCode regionCode, Action onConnectedComplete, Action onFailConnect);

        void ConnectAndJoinLobby(string lobbyName, Action onConnectedComplete, Action onFailConnect);
        /// <summary>
        /// Takes the same lobby name and callback pair as ConnectAndJoinLobby.
        /// </summary>
        void LeaveAndJoinLobby(string lobbyName, Action onConnectedComplete, Action onFailConnect);
        void SetMessageQueueRunningState(bool state);

        void Disconnect();
    }
}
