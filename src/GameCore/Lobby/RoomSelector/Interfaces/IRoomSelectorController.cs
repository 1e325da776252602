/*
 * Per-frame room selector window with Initialization, UpdateRooms, and JoinInRoom, which takes a
 * room id string.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.RoomSelector.Enums;

namespace GameCore.Lobby.RoomSelector.Interfaces
{
    public interface IRoomSelectorController :
        ILogic<ERoomSelectorLogicUnit>,
        IUpdatable,
        IWindow
    {
        void Initialization();
        void UpdateRooms();
        void JoinInRoom(string roomId);
    }
}
