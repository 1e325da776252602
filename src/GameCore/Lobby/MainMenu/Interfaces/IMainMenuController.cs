/*
 * Disposable main menu window. SetBattleButtonInteractable takes a bool state, and
 * SubscribeButtons binds an Action to an EMainMenuButton.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.MainMenu.Enums;
using System;

namespace GameCore.Lobby.MainMenu.Interfaces
{
    public interface IMainMenuController :
        ILogic<EMainMenuLogicUnit>,
        IWindow,
        IDisposable
    {
        void SetBattleButtonInteractable(bool state);
        void SubscribeButtons(EMainMenuButton inputEvent, Action callback);
    }
}
