/*
 * Window and logic contract for the lobby's window set; SelectWindow takes the ELobbyWindowType to
 * switch to.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.LobbyWindows.Enums;

namespace GameCore.Lobby.LobbyWindows.Interfaces
{
    public interface ILobbyWindowsController :
        ILogic<ELobbyWindowsLogicUnit>,
        IWindow
    {
        void SelectWindow(ELobbyWindowType windowType);
    }
}
