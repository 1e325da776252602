// Stand-in for Photon PUN classic's PhotonNetwork (not the real library): a game's server for ONE local player, offline.
// Operations change the state at once; their callbacks, events and "via server" RPCs arrive on the next frame.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

public static class PhotonNetwork
{
    public delegate void EventCallback(byte eventCode, object content, int senderId);

    public const int MAX_VIEW_IDS = 1000;
    private const int LocalActorId = 1;
    private const string OfflineRoomName = "offline room";

    public static EventCallback OnEventCall;

    private static readonly Dictionary<string, Room> Rooms = new Dictionary<string, Room>();
    private static readonly Queue<Action> Incoming = new Queue<Action>();
    private static PhotonHandler _handler;
    private static ClientState _state;
    private static Room _room;
    private static TypedLobby _lobby;
    private static bool _offlineMode;
    private static int _lastViewNumber;
    private static PhotonPlayer _player;

    static PhotonNetwork()
    {
        ResetStandIn();
    }

    // The stand-in's own: lets network objects be observed as they are created and destroyed.
    public static event Action<PhotonView> OnPhotonViewInstantiated;
    public static event Action<PhotonView> OnPhotonViewDestroyed;

    #region State

    public static string gameVersion { get; set; }
    public static CloudRegionCode CloudRegion { get; private set; }
    public static bool isMessageQueueRunning { get; set; }

    public static ClientState connectionStateDetailed
    {
        get { return _state; }
    }

    public static bool connected
    {
        get { return _offlineMode || (_state != ClientState.PeerCreated && _state != ClientState.Disconnected); }
    }

    public static bool connectedAndReady
    {
        get { return _offlineMode || _state == ClientState.ConnectedToMaster || _state == ClientState.JoinedLobby || _state == ClientState.Joined; }
    }

    public static bool insideLobby
    {
        get { return _state == ClientState.JoinedLobby; }
    }

    public static bool inRoom
    {
        get { return _room != null; }
    }

    public static Room room
    {
        get { return _room; }
    }

    public static TypedLobby lobby
    {
        get { return _lobby; }
    }

    public static PhotonPlayer player
    {
        get { return _player; }
    }

    public static PhotonPlayer masterClient
    {
        get { return inRoom ? _player : null; }
    }

    public static PhotonPlayer[] playerList
    {
        get { return inRoom ? new[] { _player } : new PhotonPlayer[0]; }
    }

    public static PhotonPlayer[] otherPlayers
    {
        get { return new PhotonPlayer[0]; }
    }

    /// <summary>
    /// Always true in this stub, even outside a room. In PUN it is true only in offline mode or
    /// when the local player is the master client.
    /// </summary>
    public static bool isMasterClient
    {
        get { return true; }
    }

    public static string NickName
    {
        get { return _player.NickName; }
        set { _player.NickName = value ?? string.Empty; }
    }

    public static string playerName
    {
        get { return NickName; }
        set { NickName = value; }
    }

    /// <summary>
    /// Seconds since the program started. In PUN this is the server's synchronised time.
    /// </summary>
    public static double time
    {
        get { return Time.realtimeSinceStartup; }
    }

    /// <summary>
    /// Gives the fixed table value for the connected region. In PUN this is the measured round-trip
    /// time.
    /// </summary>
    public static int GetPing()
    {
        return connected && !_offlineMode ? PhotonPingManager.StandInLatency(CloudRegion) : 0;
    }

    public static bool offlineMode
    {
        get { return _offlineMode; }
        set
        {
            if (value == _offlineMode)
                return;

            if (value && connected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }

            if (value)
            {
                _offlineMode = true;
                _player.ID = LocalActorId;
                SendMonoMessageNextFrame("OnConnectedToMaster");
            }
            else
            {
                LeaveRoomInternal();
                _offlineMode = false;
                _state = ClientState.Disconnected;
                _player.ID = -1;
                SendMonoMessageNextFrame("OnDisconnectedFromPhoton");
            }
        }
    }

    public static void ResetStandIn()
    {
        Rooms.Clear();
        Incoming.Clear();
        _handler = null;
        _state = ClientState.PeerCreated;
        _room = null;
        _lobby = TypedLobby.Default;
        _offlineMode = false;
        _lastViewNumber = 0;
        _player = new PhotonPlayer(true, -1, string.Empty);
        OnEventCall = null;
        OnPhotonViewInstantiated = null;
        OnPhotonViewDestroyed = null;
        gameVersion = string.Empty;
        CloudRegion = CloudRegionCode.none;
        isMessageQueueRunning = true;
    }

    #endregion

    #region Connection

    public static bool ConnectToNameServer(string version)
    {
        if (!CanConnect("ConnectToNameServer", false))
            return false;

        gameVersion = version;
        _state = ClientState.ConnectedToNameServer;
        SendMonoMessageNextFrame("OnConnectedToPhoton");
        return true;
    }

    public static bool ConnectToRegion(CloudRegionCode region, string version)
    {
        if (!CanConnect("ConnectToRegion", true))
            return false;

        if (region == CloudRegionCode.none)
        {
            Debug.LogError("ConnectToRegion() failed: no region given.");
            return false;
        }

        gameVersion = version;
        CloudRegion = region;
        _state = ClientState.ConnectedToMaster;
        SendMonoMessageNextFrame("OnConnectedToPhoton");
        SendMonoMessageNextFrame("OnConnectedToMaster");
        return true;
    }

    // The stand-in's own call, for tests: the connection is lost without the game asking for it.
    public static void DropConnectionForTests()
    {
        Disconnect();
        SendMonoMessageNextFrame("OnConnectionFail", DisconnectCause.DisconnectByServerTimeout);
    }

    public static void Disconnect()
    {
        if (_offlineMode)
        {
            offlineMode = false;
            return;
        }

        if (_state == ClientState.PeerCreated || _state == ClientState.Disconnected)
            return;

        Incoming.Clear();
        var wasInRoom = _room != null;
        LeaveRoomInternal();
        _state = ClientState.Disconnected;
        _lobby = TypedLobby.Default;
        if (wasInRoom)
            SendMonoMessageNextFrame("OnLeftRoom");
        SendMonoMessageNextFrame("OnDisconnectedFromPhoton");
    }

    public static bool JoinLobby()
    {
        return JoinLobby(null);
    }

    public static bool JoinLobby(TypedLobby typedLobby)
    {
        if (_offlineMode || (_state != ClientState.ConnectedToMaster && _state != ClientState.JoinedLobby))
        {
            Debug.LogWarning("JoinLobby() failed. Can only join a lobby when connected to the Master Server. Current state: " + _state);
            return false;
        }

        _lobby = typedLobby ?? TypedLobby.Default;
        _state = ClientState.JoinedLobby;
        SendMonoMessageNextFrame("OnJoinedLobby");
        return true;
    }

    private static bool CanConnect(string operation, bool fromNameServer)
    {
        if (_offlineMode)
        {
            Debug.LogWarning(operation + "() failed: offlineMode is on. Switch it off to connect.");
            return false;
        }

        if (_state == ClientState.PeerCreated || _state == ClientState.Disconnected || (fromNameServer && _state == ClientState.ConnectedToNameServer))
            return true;

        Debug.LogWarning(operation + "() failed. Can only connect while disconnected. Current state: " + _state);
        return false;
    }

    #endregion

    #region Rooms

    public static RoomInfo[] GetRoomList()
    {
        var list = new List<RoomInfo>();
        if (!insideLobby)
            return list.ToArray();

        foreach (var listed in Rooms.Values)
        {
            if (listed.IsVisible && listed.Lobby.SameAs(_lobby))
                list.Add(listed);
        }
        return list.ToArray();
    }

    public static bool CreateRoom(string roomName)
    {
        return CreateRoom(roomName, null, null);
    }

    public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (!CanEnterRoom("CreateRoom"))
            return false;

        if (string.IsNullOrEmpty(roomName))
            roomName = Guid.NewGuid().ToString();

        if (Rooms.ContainsKey(roomName))
        {
            SendMonoMessageNextFrame("OnPhotonCreateRoomFailed", (short)32766, "A game with the specified id already exist.");
            return true;
        }

        var created = new Room(roomName, roomOptions, typedLobby ?? CurrentLobbyOrDefault(), _offlineMode);
        if (!_offlineMode)
            Rooms[roomName] = created;

        EnterRoom(created);
        SendMonoMessageNextFrame("OnCreatedRoom");
        SendMonoMessageNextFrame("OnJoinedRoom");
        return true;
    }

    public static bool JoinRoom(string roomName)
    {
        if (!CanEnterRoom("JoinRoom"))
            return false;

        if (_offlineMode)
        {
            EnterRoom(new Room(roomName, null, TypedLobby.Default, true));
            SendMonoMessageNextFrame("OnJoinedRoom");
            return true;
        }

        Room found;
        if (string.IsNullOrEmpty(roomName) || !Rooms.TryGetValue(roomName, out found))
            SendMonoMessageNextFrame("OnPhotonJoinRoomFailed", (short)32758, "Game does not exist");
        else if (!found.IsOpen)
            SendMonoMessageNextFrame("OnPhotonJoinRoomFailed", (short)32764, "Game closed");
        else if (IsFull(found))
            SendMonoMessageNextFrame("OnPhotonJoinRoomFailed", (short)32765, "Game full");
        else
        {
            EnterRoom(found);
            SendMonoMessageNextFrame("OnJoinedRoom");
        }
        return true;
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        return !_offlineMode && !string.IsNullOrEmpty(roomName) && Rooms.ContainsKey(roomName)
            ? JoinRoom(roomName)
            : CreateRoom(roomName, roomOptions, typedLobby);
    }

    public static bool JoinRandomRoom()
    {
        return JoinRandomRoom(null, 0, MatchmakingMode.FillRoom, null, null);
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
    {
        return JoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, MatchmakingMode.FillRoom, null, null);
    }

    public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers, MatchmakingMode matchingType,
        TypedLobby typedLobby, string sqlLobbyFilter, string[] expectedUsers = null)
    {
        if (!CanEnterRoom("JoinRandomRoom"))
            return false;

        if (_offlineMode)
        {
            EnterRoom(new Room(OfflineRoomName, null, TypedLobby.Default, true));
            SendMonoMessageNextFrame("OnJoinedRoom");
            return true;
        }

        var searchLobby = typedLobby ?? CurrentLobbyOrDefault();
        foreach (var candidate in Rooms.Values)
        {
            if (!candidate.IsOpen || !candidate.IsVisible || IsFull(candidate) || !candidate.Lobby.SameAs(searchLobby))
                continue;
            if (expectedMaxPlayers != 0 && candidate.MaxPlayers != expectedMaxPlayers)
                continue;
            if (!HasProperties(candidate, expectedCustomRoomProperties))
                continue;
            if (searchLobby.Type == LobbyType.SqlLobby && !SqlLobbyFilter.Matches(LobbyProperties(candidate), sqlLobbyFilter))
                continue;

            EnterRoom(candidate);
            SendMonoMessageNextFrame("OnJoinedRoom");
            return true;
        }

        SendMonoMessageNextFrame("OnPhotonRandomJoinFailed", (short)32760, "No match found");
        return true;
    }

    public static bool LeaveRoom()
    {
        if (_room == null)
        {
            Debug.LogWarning("PhotonNetwork.room is null. You don't have to call LeaveRoom() when you're not in one. State: " + _state);
            return false;
        }

        LeaveRoomInternal();
        SendMonoMessageNextFrame("OnLeftRoom");
        if (_offlineMode)
            return true;

        _state = ClientState.ConnectedToMaster;
        SendMonoMessageNextFrame("OnConnectedToMaster");
        return true;
    }

    private static bool CanEnterRoom(string operation)
    {
        if (_offlineMode ? _room == null : _state == ClientState.ConnectedToMaster || _state == ClientState.JoinedLobby)
            return true;

        Debug.LogError(operation + "() failed. Client is not on the Master Server or is already in a room. Current state: " + _state);
        return false;
    }

    private static TypedLobby CurrentLobbyOrDefault()
    {
        return insideLobby ? _lobby : TypedLobby.Default;
    }

    private static bool IsFull(RoomInfo info)
    {
        return info.MaxPlayers != 0 && info.PlayerCount >= info.MaxPlayers;
    }

    private static bool HasProperties(Room candidate, Hashtable expected)
    {
        if (expected == null)
            return true;

        foreach (var pair in expected)
        {
            if (!Equals(candidate.CustomProperties[pair.Key], pair.Value))
                return false;
        }
        return true;
    }

    private static Hashtable LobbyProperties(Room candidate)
    {
        var listed = new Hashtable();
        foreach (var key in candidate.PropertiesListedInLobby)
        {
            if (candidate.CustomProperties.ContainsKey(key))
                listed[key] = candidate.CustomProperties[key];
        }
        return listed;
    }

    private static void EnterRoom(Room entered)
    {
        _room = entered;
        entered.PlayerCount = 1;
        _player.ID = LocalActorId;
        if (!_offlineMode)
            _state = ClientState.Joined;
    }

    private static void LeaveRoomInternal()
    {
        if (_room == null)
            return;

        _room.PlayerCount = 0;
        if (Rooms.Remove(_room.Name))
            _room.removedFromList = true;
        _room = null;
        if (!_offlineMode)
            _player.ID = -1;
    }

    #endregion

    #region Events and objects

    public static bool RaiseEvent(byte eventCode, object eventContent, bool sendReliable, RaiseEventOptions options)
    {
        if (!inRoom || eventCode >= 200)
        {
            Debug.LogWarning("RaiseEvent() failed. Your event is not being sent! Check if your are in a Room and the eventCode must be less than 200 (0..199).");
            return false;
        }

        options = options ?? RaiseEventOptions.Default;
        var toLocalPlayer = options.TargetActors != null
            ? Array.IndexOf(options.TargetActors, _player.ID) >= 0
            : options.Receivers == ReceiverGroup.All || (options.Receivers == ReceiverGroup.MasterClient && isMasterClient);

        if (toLocalPlayer)
        {
            var senderId = _player.ID;
            EnqueueIncoming(() => OnEventCall?.Invoke(eventCode, eventContent, senderId));
        }
        return true;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
    {
        if (!inRoom)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + _state);
            return null;
        }

        var prefab = Resources.Load<GameObject>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
            return null;
        }

        var instance = UnityEngine.Object.Instantiate(prefab, position, rotation);
        var view = instance.GetComponent<PhotonView>();
        // A prefab without a PhotonView gets one added here. PUN logs an error and returns null
        // for such a prefab.
        if (view == null)
            view = instance.AddComponent<PhotonView>();

        _lastViewNumber++;
        view.ownerId = _player.ID;
        view.viewID = _player.ID * MAX_VIEW_IDS + _lastViewNumber;
        view.instantiationId = view.viewID;
        view.group = group;

        OnPhotonViewInstantiated?.Invoke(view);
        return instance;
    }

    internal static void NotifyViewDestroyed(PhotonView view)
    {
        if (view.viewID != 0)
            OnPhotonViewDestroyed?.Invoke(view);
    }

    #endregion

    #region Delivery

    internal static void SendMonoMessageNextFrame(string methodName, params object[] parameters)
    {
        EnqueueIncoming(() => SendMonoMessage(methodName, parameters));
    }

    internal static void EnqueueIncoming(Action message)
    {
        if (_handler == null)
        {
            var handlerObject = new GameObject("PhotonMono");
            UnityEngine.Object.DontDestroyOnLoad(handlerObject);
            _handler = handlerObject.AddComponent<PhotonHandler>();
        }
        Incoming.Enqueue(message);
    }

    internal static void DispatchIncoming()
    {
        var count = Incoming.Count;
        while (count-- > 0 && Incoming.Count > 0 && isMessageQueueRunning)
            Incoming.Dequeue()();
    }

    private static void SendMonoMessage(string methodName, object[] parameters)
    {
        var value = parameters == null || parameters.Length == 0 ? null : parameters.Length == 1 ? parameters[0] : parameters;
        var receivers = new HashSet<GameObject>();
        foreach (var behaviour in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            var receiver = behaviour.gameObject;
            if (receiver != null && receivers.Add(receiver))
                receiver.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    #endregion
}
