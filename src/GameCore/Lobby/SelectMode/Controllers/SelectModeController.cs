/*
 * Handles the game mode selection window. Mode buttons play a click, report an analytics event and
 * pass the chosen mode to a start-game callback, while the close button returns the lobby to the
 * main menu. The owner supplies that callback through SetOnStartGameCallback and can hide or show
 * individual mode buttons through SetGameModeVisible. BinderInitialize must run before
 * SetGameModeVisible, Show or Close, because they send events through the binder.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using GameCore.Lobby.Enums;
using GameCore.Lobby.SelectMode.Enums;
using GameCore.Lobby.SelectMode.Interfaces;


namespace GameCore.Lobby.SelectMode.Controllers
{
    public class SelectModeController : ISelectModeController
    {
        private const string ClickSound = "click";

        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly IAudioController _audioController;
        private readonly IAnalyticsEvents _analyticsEvents;

        /// <summary>
        /// Set from outside; while it is null, mode buttons still click and send analytics but
        /// start nothing.
        /// </summary>
        private Action<EGameMode> _onStartGame;

        private IBinder<ESelectModeLogicUnit> _binder;

        public SelectModeController(IWindowFSM<ELobbyWindowType> windowFsm, IAudioController audioController, IAnalyticsEvents analyticsEvents)
        {
            _windowFsm = windowFsm;
            _audioController = audioController;
            _analyticsEvents = analyticsEvents;
        }

        /// <summary>
        /// Each button press from the view arrives as a binder event routed to one handler below;
        /// the handlers ignore the payload.
        /// </summary>
        public void BinderInitialize(IBinder<ESelectModeLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(ESelectModeLogicUnit.SurvivalButtonPress, SurvivalButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.DeathmatchButtonPress, DeathmatchButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.PolygonButtonPress, PolygonButtonPress);
            _binder.AddListenerObject(ESelectModeLogicUnit.CloseButtonPress, CloseButtonPress);
        }

        public void SetOnStartGameCallback(Action<EGameMode> onStartGame)
        {
            _onStartGame = onStartGame;
        }

        public void SetGameModeVisible(EGameMode gameMode, bool isVisible)
        {
            // Each supported mode maps to its own visibility event with the flag as payload; any
            // other EGameMode value throws, so every mode passed in needs a case here.
            switch (gameMode)
            {
                case EGameMode.Polygon:
                    _binder.InvokeEvent(ESelectModeLogicUnit.SetPolygonModeVisible, isVisible);
                    break;
                
                case EGameMode.Deathmatch:
                    _binder.InvokeEvent(ESelectModeLogicUnit.SetDeathmatchModeVisible, isVisible);
                    break;
                
                case EGameMode.Survival:
                    _binder.InvokeEvent(ESelectModeLogicUnit.SetSurvivalModeVisible, isVisible);
                    break;
                
                default:
                    throw new Exception($"Error. There is no action for gameMode {gameMode}");
            }
        }

        private void SurvivalButtonPress(object someObject)
        {
            // Each mode button runs sound, then analytics, then the callback, so the analytics
            // event is sent even if starting the game throws.
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            
            _analyticsEvents.SendEventUiButton(EUiButton.Survival);
        
            _onStartGame?.Invoke(EGameMode.Survival);
        }

        private void DeathmatchButtonPress(object someObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            
            _analyticsEvents.SendEventUiButton(EUiButton.Deathmatch);
            
            _onStartGame?.Invoke(EGameMode.Deathmatch);
        }

        private void PolygonButtonPress(object customObject)
        {
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            
            _analyticsEvents.SendEventUiButton(EUiButton.Polygon);
            
            _onStartGame?.Invoke(EGameMode.Polygon);
        }

        private void CloseButtonPress(object customObject)
        {
            // Unlike the mode buttons, closing sends no analytics and goes straight to the main
            // menu window.
            _audioController.AudioController2D.PlayOneSound(ClickSound);
            _windowFsm.Advance(ELobbyWindowType.MainMenu);
        }

        public void Show()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.Show, null);
        }

        public void Close()
        {
            _binder.InvokeEvent(ESelectModeLogicUnit.Close, null);
        }
    }
}
