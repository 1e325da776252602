/*
 * Opens and closes the search-game window by sending Open or Close through the binder, which
 * BinderInitialize must have set before either call.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.SearchGame.Enums;
using GameCore.Lobby.SearchGame.Interfaces;

namespace GameCore.Lobby.SearchGame.Controllers
{
    public class SearchGameController : ISearchGameController
    {
        private IBinder<ESerchGameLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESerchGameLogicUnit> binder)
        {
            _binder = binder;
        }

        public void Show()
        {
            _binder.InvokeEvent(ESerchGameLogicUnit.Open, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESerchGameLogicUnit.Close, null);
        }
    }
}
