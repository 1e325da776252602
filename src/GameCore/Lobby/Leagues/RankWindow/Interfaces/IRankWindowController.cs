/*
 * Disposable rank window that is also a window and logic object; it has Initialize and a
 * subscription for ERankWindowResult callbacks.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.Leagues.RankWindow.Enums;
using System;

namespace GameCore.Lobby.Leagues.RankWindow.Interfaces
{
    public interface IRankWindowController :
        ILogic<ERankWindowLogicUnit>,
        IWindow,
        IDisposable
    {
        void Initialize();
        void SubscribeWindowResult(Action<ERankWindowResult> onWindowResult);
    }
}
