/*
 * Keeps the lobby's list of open network rooms in step with pooled row views, and handles joining,
 * polling and window changes. UpdateRooms runs at Initialization, on the update button and every
 * two seconds from CustomUpdate. Each run removes rows for rooms that vanished or closed, toggles
 * the no-rooms label, fills in map names, and creates or refreshes a row for each open room. Two
 * dictionaries keyed by room id hold the room data and its row. BinderInitialize must run before
 * Initialization, because UpdateRooms sends events through the binder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using General.Enums;
using General.Pool.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Lobby.RoomSelector.Enums;
using GameCore.Lobby.RoomSelector.Interfaces;
using GameCore.Lobby.RoomSelector.Views;
using Network.Interfaces;
using Network.Interfaces.Data;
using UnityEngine;
using Object = UnityEngine.Object;


namespace GameCore.Lobby.RoomSelector.Controllers
{
    public class RoomSelectorController : IRoomSelectorController
    {
        private const string ClickSound = "click";
        private const string RoomRowPrefabName = "RoomRow";
        private const float TimerValue = 2.0f;

        private readonly IPoolWrapper _poolWrapper;
        private readonly ISceneNavigation<ESceneType> _sceneNavigaion;
        private readonly INetworkRoomsProvider _networkRoomsProvider;
        private readonly INetworkRoomJoiner<EGameMode> _networkRoomJoiner;
        private readonly IStateController<ELobbyState> _stateController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IMapInfoDataProvider _mapInfoDataProvider;
        private readonly IAudioController _audioController;
        /// <summary>
        /// Room data and its row view share the same keys; CreateRoomView and RemoveRoomView change
        /// both together, so checking one dictionary stands for both.
        /// </summary>
        private readonly IDictionary<string, INetworkRoomInfo> _roomStorage;
        private readonly IDictionary<string, RoomRowView> _roomRowViews;
        /// <summary>
        /// Seconds left until the next automatic refresh; CustomUpdate counts it down from
        /// TimerValue.
        /// </summary>
        private float _timeToUpdate = TimerValue;

        private IBinder<ERoomSelectorLogicUnit> _binder;

        public RoomSelectorController(IPoolWrapper poolWrapper, 
                                      ISceneNavigation<ESceneType> sceneNavigaion, 
                                      INetworkRoomsProvider networkRoomsProvider, 
                                      INetworkRoomJoiner<EGameMode> networkRoomJoiner, 
                                      IStateController<ELobbyState> stateController, 
                                      IWindowFSM<ELobbyWindowType> windowFsm,
                                      IMapInfoDataProvider mapInfoDataProvider,
                                      IAudioController audioController)
        {
            _roomStorage = new Dictionary<string, INetworkRoomInfo>();
            _roomRowViews = new Dictionary<string, RoomRowView>();
            _poolWrapper = poolWrapper;
            _sceneNavigaion = sceneNavigaion;
            _networkRoomsProvider = networkRoomsProvider;
            _networkRoomJoiner = networkRoomJoiner;
            _stateController = stateController;
            _windowFsm = windowFsm;
            _mapInfoDataProvider = mapInfoDataProvider;
            _audioController = audioController;
        }

        public void BinderInitialize(IBinder<ERoomSelectorLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ERoomSelectorLogicUnit.UpdateButtonPressed, _ =>
            {
                _audioController.AudioController2D.PlayOneSound(ClickSound);
                UpdateRooms();
            });
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CreateButtonPressed, ShowNextWindow);
            _binder.AddListenerObject(ERoomSelectorLogicUnit.CloseButtonPressed, CloseWindow);

            // Join buttons are enabled only while the lobby state is Normal; JoinInRoom moves to
            // Blocked and back, so every existing row is greyed out during a join attempt.
            _stateController.Subscribe(lobbyState =>
            {
                foreach (KeyValuePair<string, RoomRowView> roomRowView in _roomRowViews)
                {
                    roomRowView.Value.JoinButtonSetState(lobbyState == ELobbyState.Normal);
                }
            });
        }

        public void Initialization()
        {
            UpdateRooms();
        }

        public void UpdateRooms()
        {
            INetworkRoomInfo[] roomsInfo = _networkRoomsProvider.GetRooms().ToArray();
            INetworkRoomInfo[] roomsInfoForShow = roomsInfo.Where(roomInfo => !roomInfo.RoomIsClosed).ToArray();
            // Stale ids are materialized into a list before removal, since removing from the
            // dictionary while the query still enumerates it would throw. Example: rows A and B
            // exist and the provider returns B open, C closed and D open; A is removed, B is
            // refreshed, D gets a new row and C is skipped.
            List<string> removedRooms = _roomRowViews.Where(roomRowView => roomsInfoForShow.All(r => r.Id != roomRowView.Key)).Select(roomRowView => roomRowView.Key).ToList();

            removedRooms.ForEach(RemoveRoomView);
            _binder.InvokeEvent(roomsInfoForShow.Length == 0 ? ERoomSelectorLogicUnit.NoRoomsFoundShow : ERoomSelectorLogicUnit.NoRoomsFoundHide, null);

            foreach (INetworkRoomInfo roomInfo in roomsInfoForShow)
            {
                // MapKey must be the exact name of an EMapType member, or Enum.Parse throws; the
                // looked-up map name is written onto the room info before the row is built from
                // it.
                EMapType mapType = (EMapType)Enum.Parse(typeof(EMapType), roomInfo.MapKey);
                roomInfo.MapName = _mapInfoDataProvider.GetMapInfo(mapType).Name;
                CreateRoomView(roomInfo);
            }
        }

        private void CreateRoomView(INetworkRoomInfo roomInfo)
        {
            // A new id spawns a pooled row, binds its data and join callback, and hands the object
            // to the view to parent it before both entries are recorded; a known id only
            // refreshes.
            if (!_roomStorage.ContainsKey(roomInfo.Id))
            {
                GameObject obj = _poolWrapper.Spawn(RoomRowPrefabName, Vector3.zero);
                RoomRowView roomRowView = obj.GetComponent<RoomRowView>();
                roomRowView.SetData(roomInfo, JoinInRoom);
                _binder.InvokeEvent(ERoomSelectorLogicUnit.AttachRoom, obj);
                _roomStorage.Add(roomInfo.Id, roomInfo);
                _roomRowViews.Add(roomInfo.Id, roomRowView);
            }
            else
            {
                UpdateRoomView(roomInfo);
            }
        }

        private void UpdateRoomView(INetworkRoomInfo roomInfo)
        {
            if (_roomStorage.ContainsKey(roomInfo.Id))
            {
                _roomStorage[roomInfo.Id] = roomInfo;
                _roomRowViews[roomInfo.Id].SetData(roomInfo, JoinInRoom);
            }
        }

        public void JoinInRoom(string roomId)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _stateController.Advance(ELobbyState.Blocked);
            // The state returns to Normal whether or not the join succeeded, so join buttons
            // re-enable after a failure; on success the game scene load is started first.
            _networkRoomJoiner.JoinToRoom(roomId, result =>
            {
                if (result)
                {
                    _sceneNavigaion.LoadSceneAsync(ESceneType.Game);
                }
                _stateController.Advance(ELobbyState.Normal);
            });
        }

        public void RemoveRoomView(string roomId)
        {
            // Unknown ids are ignored; a known one returns its row object to the pool before both
            // entries are dropped.
            if (_roomStorage.ContainsKey(roomId))
            {
                _poolWrapper.Despawn(_roomRowViews[roomId].gameObject);
                _roomStorage.Remove(roomId);
                _roomRowViews.Remove(roomId);
            }
        }

        public void CustomUpdate(float deltaTime)
        {
            // With deltaTime 0.5 the refresh fires on the fourth call; the timer is reset to the
            // full two seconds, so any overshoot below zero is discarded.
            _timeToUpdate -= deltaTime;
            if (_timeToUpdate <= 0.0f)
            {
                UpdateRooms();
                _timeToUpdate = TimerValue;
            }
        }

        public void Show()
        {
            _binder.InvokeEvent(ERoomSelectorLogicUnit.ShowWindow, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ERoomSelectorLogicUnit.CloseWindow, null);
        }

        /// <summary>
        /// Close button handler: plays the click, then moves the lobby window state machine back to
        /// the main menu.
        /// </summary>
        private void CloseWindow(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }

        private void ShowNextWindow(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.RoomCreatorWindow);
        }
    }
}
