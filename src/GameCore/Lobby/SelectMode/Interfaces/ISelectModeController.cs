/*
 * Window and logic contract for mode selection. SetOnStartGameCallback takes an Action<EGameMode>,
 * and SetGameModeVisible takes a mode with a bool visibility.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using General.Enums;
using GameCore.Lobby.SelectMode.Enums;
using System;

namespace GameCore.Lobby.SelectMode.Interfaces
{
    public interface ISelectModeController :
        ILogic<ESelectModeLogicUnit>,
        IWindow
    {
        void SetOnStartGameCallback(Action<EGameMode> onStartGame);
        void SetGameModeVisible(EGameMode gameMode, bool isVisible);
    }
}
