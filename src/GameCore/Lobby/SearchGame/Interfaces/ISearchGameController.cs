/*
 * Search-game contract that joins logic units keyed by its enum with the window interface.
 */
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.SearchGame.Enums;

namespace GameCore.Lobby.SearchGame.Interfaces
{
    public interface ISearchGameController :
        ILogic<ESerchGameLogicUnit>,
        IWindow
    {
    }
}
