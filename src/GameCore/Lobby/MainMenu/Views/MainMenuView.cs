/*
 * Main menu view: it wires the battle and bank buttons to the binder and fades its canvas group in
 * and out on ShowWindow and CloseWindow. The fader is built in Awake and advanced in Update by the
 * frame time, so Show and Hide take effect over several frames, not at once.
 */
using Engine.LBV.Interfaces;
using GameCore.Lobby.MainMenu.Enums;
using Unity.Components;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.Lobby.MainMenu.Views
{
    public class MainMenuView : MonoBehaviour, IView<EMainMenuLogicUnit>
    {
        [SerializeField]
        private CanvasGroup _canvasGroup = default;
        [SerializeField]
        private Button _battleGameButton = default;
        [SerializeField]
        private Button _bankShowButton = default;

        private IBinder<EMainMenuLogicUnit> _binder;
        private CanvasGroupFader _canvasGroupFader;

        private void Awake()
        {
            // Created in Awake because ShowWindow, CloseWindow and Update all use it.
            _canvasGroupFader = new CanvasGroupFader(_canvasGroup);
        }

        public void BinderInitialize(IBinder<EMainMenuLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EMainMenuLogicUnit.CloseWindow, CloseWindow);
            _binder.AddListenerObject(EMainMenuLogicUnit.ShowWindow, ShowWindow);
            _binder.AddListenerObject(EMainMenuLogicUnit.SetBattleButtonState, SetBattleButtonState);

            _battleGameButton.onClick.AddListener(() => { _binder.InvokeEvent(EMainMenuLogicUnit.BattleButtonPressed, null); });
            _bankShowButton.onClick.AddListener(() => { _binder.InvokeEvent(EMainMenuLogicUnit.BankShowPressed, null); });
        }
        
        private void ShowWindow(object someObject)
        {
            _canvasGroupFader.Show();
        }

        private void CloseWindow(object someObject)
        {
            _canvasGroupFader.Hide();
        }

        private void SetBattleButtonState(object someObject)
        {
            // Unboxes the payload sent by SetBattleButtonInteractable, so it must be a bool.
            var state = (bool) someObject;
            _battleGameButton.interactable = state;
        }
        
        private void Update()
        {
            // Frame time drives the fade started by Show or Hide.
            _canvasGroupFader.CustomUpdate(Time.deltaTime);
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
