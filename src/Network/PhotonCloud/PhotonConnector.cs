/*
 * Moves the Photon client toward one target: the name server, a region's master server, or a named
 * SQL lobby. It reports the outcome once, through a success callback or a failure callback. Each
 * public request records its target and callbacks in Begin, then either completes at once if the
 * client is already there or starts a connection. After that, the PUN callbacks advance the
 * request until Complete or Fail clears it. A new request overwrites the callbacks of the pending
 * one, which are then dropped without a call.
 */
using System;
using LitJson;
using Network.Common.Data;
using Network.Interfaces;
using Photon;
using Photon.Realtime;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonConnector : PunBehaviour, INetworkConnector
    {
        /// <summary>
        /// None means no request is pending, and in that state every PUN override here does
        /// nothing.
        /// </summary>
        private enum ETarget
        {
            None,
            NameServer,
            Master,
            Lobby
        }

        private PhotonConfigData _config = new PhotonConfigData();
        private ETarget _target;
        private CloudRegionCode _targetRegion;
        private string _targetLobby;
        /// <summary>
        /// This flag is set when StartConnection had to disconnect first. The next
        /// OnDisconnectedFromPhoton then restarts the connection instead of failing the request.
        /// </summary>
        private bool _awaitingDisconnect;
        private Action _onComplete;
        private Action _onFail;

        public bool JoinedInLobby
        {
            get { return PhotonNetwork.insideLobby; }
        }

        public bool JoinedInRoom
        {
            get { return PhotonNetwork.inRoom; }
        }

        public string RoomName
        {
            get { return PhotonNetwork.room != null ? PhotonNetwork.room.Name : string.Empty; }
        }

        public void Configure(string configPath)
        {
            var configAsset = Resources.Load<TextAsset>(configPath);
            if (configAsset == null)
            {
                Debug.LogError("Photon config not found: " + configPath);
                return;
            }

            // If the JSON yields null, the defaults are used. The version is also pushed into
            // PhotonNetwork so later connects send it.
            _config = JsonMapper.ToObject<PhotonConfigData>(configAsset.text) ?? new PhotonConfigData();
            PhotonNetwork.gameVersion = _config.GameVersion;
        }

        public void SetNickname(string playerNickname)
        {
            PhotonNetwork.playerName = playerNickname;
        }

        public void ConnectToNameServer(Action onConnectedComplete, Action onFailConnect)
        {
            Begin(ETarget.NameServer, onConnectedComplete, onFailConnect);

            if (PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToNameServer)
                Complete();
            else
                StartConnection();
        }

        public void ConnectToGameServer(CloudRegionCode regionCode, Action onConnectedComplete, Action onFailConnect)
        {
            Begin(ETarget.Master, onConnectedComplete, onFailConnect);
            _targetRegion = regionCode;

            // The region must match too. Sitting on another region's master server goes through
            // StartConnection, which disconnects first because ConnectedToMaster is not a state it
            // connects from.
            if (OnMasterServer() && PhotonNetwork.CloudRegion == regionCode)
                Complete();
            else
                StartConnection();
        }

        public void ConnectAndJoinLobby(string lobbyName, Action onConnectedComplete, Action onFailConnect)
        {
            Begin(ETarget.Lobby, onConnectedComplete, onFailConnect);
            _targetLobby = lobbyName;
            // Keeps the current region, so a reconnect needed to reach the lobby returns to the
            // same region. With no region known, the previous _targetRegion stays.
            if (PhotonNetwork.CloudRegion != CloudRegionCode.none)
                _targetRegion = PhotonNetwork.CloudRegion;

            // Order matters. If already in this lobby, the request is done. If in an online room,
            // it leaves, and OnConnectedToMaster then joins the lobby. If on the master server, it
            // joins the lobby directly. Otherwise it connects.
            if (PhotonNetwork.insideLobby && PhotonNetwork.lobby.Name == lobbyName)
                Complete();
            else if (PhotonNetwork.inRoom && !PhotonNetwork.offlineMode)
                PhotonNetwork.LeaveRoom();
            else if (OnMasterServer())
                JoinTargetLobby();
            else
                StartConnection();
        }

        public void LeaveAndJoinLobby(string lobbyName, Action onConnectedComplete, Action onFailConnect)
        {
            ConnectAndJoinLobby(lobbyName, onConnectedComplete, onFailConnect);
        }

        public void SetMessageQueueRunningState(bool state)
        {
            PhotonNetwork.isMessageQueueRunning = state;
        }

        /// <summary>
        /// Clear runs before Disconnect, so the resulting OnDisconnectedFromPhoton sees target None
        /// and does not report a failure.
        /// </summary>
        public void Disconnect()
        {
            Clear();
            PhotonNetwork.Disconnect();
        }

        public override void OnConnectedToPhoton()
        {
            // This callback also fires on the way to a master server, so the state check lets only
            // arrival at the name server complete a NameServer request.
            if (_target == ETarget.NameServer && PhotonNetwork.connectionStateDetailed == ClientState.ConnectedToNameServer)
                Complete();
        }

        public override void OnConnectedToMaster()
        {
            if (_target == ETarget.Master)
                Complete();
            else if (_target == ETarget.Lobby)
                JoinTargetLobby();
        }

        public override void OnJoinedLobby()
        {
            if (_target == ETarget.Lobby)
                Complete();
        }

        /// <summary>
        /// Any disconnect during a pending request fails it, except the one StartConnection asked
        /// for.
        /// </summary>
        public override void OnDisconnectedFromPhoton()
        {
            if (_target == ETarget.None)
                return;

            if (_awaitingDisconnect)
            {
                _awaitingDisconnect = false;
                StartConnection();
            }
            else
            {
                Fail();
            }
        }

        public override void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
            if (_target != ETarget.None)
                Fail();
        }

        public override void OnConnectionFail(DisconnectCause cause)
        {
            if (_target != ETarget.None)
                Fail();
        }

        private static bool OnMasterServer()
        {
            var state = PhotonNetwork.connectionStateDetailed;
            // Offline mode never counts as being on the master server, so offline sessions reach
            // StartConnection, which disconnects them first.
            return !PhotonNetwork.offlineMode && (state == ClientState.ConnectedToMaster || state == ClientState.JoinedLobby);
        }

        private void StartConnection()
        {
            var state = PhotonNetwork.connectionStateDetailed;
            // Example: a Master request while on the name server may connect directly. A
            // NameServer request in that same state cannot, but ConnectToNameServer has already
            // completed it before this point.
            var canConnectNow = state == ClientState.PeerCreated || state == ClientState.Disconnected ||
                                (_target != ETarget.NameServer && state == ClientState.ConnectedToNameServer);

            if (PhotonNetwork.offlineMode || !canConnectNow)
            {
                _awaitingDisconnect = true;
                PhotonNetwork.Disconnect();
                return;
            }

            // A false return means the connect call did not start, and that is reported through
            // Fail right away.
            var started = _target == ETarget.NameServer
                ? PhotonNetwork.ConnectToNameServer(_config.GameVersion)
                : PhotonNetwork.ConnectToRegion(_targetRegion, _config.GameVersion);

            if (!started)
                Fail();
        }

        private void JoinTargetLobby()
        {
            // The lobby is always joined as an SqlLobby, the lobby type that the SQL filter in
            // PhotonRoomJoiner runs against.
            if (!PhotonNetwork.JoinLobby(new TypedLobby(_targetLobby, LobbyType.SqlLobby)))
                Fail();
        }

        private void Begin(ETarget target, Action onComplete, Action onFail)
        {
            _target = target;
            _onComplete = onComplete;
            _onFail = onFail;
            _awaitingDisconnect = false;
        }

        private void Complete()
        {
            // The callback is copied and the state cleared before the invoke, so a callback that
            // starts a new request is not wiped by a later Clear.
            var onComplete = _onComplete;
            Clear();
            onComplete?.Invoke();
        }

        private void Fail()
        {
            var onFail = _onFail;
            Clear();
            onFail?.Invoke();
        }

        private void Clear()
        {
            _target = ETarget.None;
            _onComplete = null;
            _onFail = null;
            _awaitingDisconnect = false;
        }
    }
}
