/*
 * Shows or hides the search-game panel when the binder sends Open or Close, and disposes the
 * binder when the object is destroyed.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.SearchGame.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.SearchGame.Views
{
    public class SerachGameView : MonoBehaviour, IView<ESerchGameLogicUnit>
    {
        [SerializeField] private CanvasGroup _canvasGroup;

        private IBinder<ESerchGameLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESerchGameLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESerchGameLogicUnit.Open, Open);
            _binder.AddListenerObject(ESerchGameLogicUnit.Close, Close);
        }

        private void Open(object someObject)
        {
            // The change is immediate, with no fade; when closed, clearing interactable and
            // blocksRaycasts lets clicks pass through the invisible panel to whatever lies
            // beneath.
            _canvasGroup.alpha = 1;
            _canvasGroup.interactable = true;
            _canvasGroup.blocksRaycasts = true;
        }

        private void Close(object someObject)
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.interactable = false;
            _canvasGroup.blocksRaycasts = false;
        }

        public void OnDestroy()
        {
            if (_binder == null) return;

            _binder.Dispose();
        }
    }
}
