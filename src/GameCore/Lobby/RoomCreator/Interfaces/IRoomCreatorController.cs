/*
 * Disposable room creator window; SetOnCreateRoom takes an Action that receives a string and an
 * EGameMode.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using General.Enums;
using GameCore.Lobby.RoomCreator.Enums;
using System;

namespace GameCore.Lobby.RoomCreator.Interfaces
{
    public interface IRoomCreatorController :
        ILogic<ERoomCreatorLogicUnit>,
        IWindow,
        IDisposable
    {
        void SetOnCreateRoom(Action<string, EGameMode> callback);
    }
}
