/*
 * Lobby tab bar view: it forwards button clicks to the binder and reacts to the binder's
 * selection, open and close events. Each tab button sends its own window type as
 * SelectButtonPressed. Each coming-soon button sends CommingSoonPressed with no payload.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.LobbyWindows.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.LobbyWindows.Views
{
    public class LobbyWindowsView : MonoBehaviour, IView<ELobbyWindowsLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup = default;
        [SerializeField]
        private LobbyWindowButton [] _windowButtons = default;
        [SerializeField]
        private Button[] _commingSoonButtons = default;

        private IBinder<ELobbyWindowsLogicUnit> _binder;

        public void BinderInitialize(IBinder<ELobbyWindowsLogicUnit> binder)
        {
            _binder = binder;

            foreach (var lobbyWindowButton in _windowButtons)
            {
                // The foreach variable is fresh in each iteration, so each closure sends its own
                // button's type.
                lobbyWindowButton.Button.onClick.AddListener(() =>
                    _binder.InvokeEvent(ELobbyWindowsLogicUnit.SelectButtonPressed, lobbyWindowButton.LobbyWindowType));
            }

            foreach (var commingSoonButton in _commingSoonButtons)
            {
                commingSoonButton.onClick.AddListener(() =>
                    _binder.InvokeEvent(ELobbyWindowsLogicUnit.CommingSoonPressed, null));
            }

            _binder.AddListenerObject(ELobbyWindowsLogicUnit.SelectButton, SelectButton);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.Open, Open);
            _binder.AddListenerObject(ELobbyWindowsLogicUnit.Close, Close);
        }
        
        private void Open(object someObject)
        {
            // Showing and hiding are instant: alpha, interactivity and raycast blocking switch
            // together, so a hidden bar neither shows nor takes clicks.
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

        private void SelectButton(object someObject)
        {
            var windowType = (ELobbyWindowType) someObject;
            foreach (var lobbyWindowButton in _windowButtons)
            {
                // Only the button matching the selected type is disabled and all others are
                // re-enabled; if none matches, every button ends up enabled.
                lobbyWindowButton.Button.interactable = !(lobbyWindowButton.LobbyWindowType == windowType);
            }
        }
        
        public void OnDestroy()
        {
            // Null-conditional because the view can be destroyed before a binder was ever set.
            _binder?.Dispose();
        }
    }
}
