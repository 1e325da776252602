/*
 * Logic for the room creation window. It tracks the chosen game mode and enables or disables the
 * create and mode controls according to the lobby state. On the create button it passes the input
 * text and the mode to a callback set through SetOnCreateRoom. The close button plays a click and
 * moves the window state machine to the room selector window. Language changes reach the view as a
 * Retranslate event until Dispose removes the subscription.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.StateController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Lobby.Enums;
using GameCore.Lobby.RoomCreator.Enums;
using GameCore.Lobby.RoomCreator.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using General.Enums;
using System;

namespace GameCore.Lobby.RoomCreator.Controllers
{
    public class RoomCreatorController : IRoomCreatorController, ILogic<ERoomCreatorLogicUnit>, IWindow, IDisposable
    {
        /// <summary>
        /// Sound name passed to the 2D audio controller for each button click here.
        /// </summary>
        private const string ClickSound = "click";

        private readonly IStateController<ELobbyState> _stateController;
        private readonly IAudioController _audioController;
        private readonly IWindowFSM<ELobbyWindowType> _windowFsm;
        private readonly ITranslator _translator; 

        private IBinder<ERoomCreatorLogicUnit> _binder;
        private Action<string, EGameMode> _callback;
        private EGameMode _gameMode;        

        public RoomCreatorController(           
            IStateController<ELobbyState> stateController,
            IAudioController audioController,
            IWindowFSM<ELobbyWindowType> windowFsm,
            ITranslator translator)
        {
            _stateController = stateController;
            _audioController = audioController;
            _windowFsm = windowFsm;
            _translator = translator;

            // Deathmatch stays the mode until a mode button is pressed.
            _gameMode = EGameMode.Deathmatch;                   

            _translator.OnLanguageChange += OnLanguageChange;
        }

        public void BinderInitialize(IBinder<ERoomCreatorLogicUnit> binder)
        {
            _binder = binder;
            _binder.InvokeEvent(ERoomCreatorLogicUnit.SetTranslator, _translator);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.CreateRoomButtonPressed, CreateRoom);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.CloseButtonPressed, ShowNextWindow);
            _binder.AddListenerObject(ERoomCreatorLogicUnit.DeathmatchButtonPressed, (someObject) =>
            {
                _audioController.AudioController2D.PlayOneSound(ClickSound, 1);
                SetGameMode(EGameMode.Deathmatch);
            });
            _binder.AddListenerObject(ERoomCreatorLogicUnit.SurvivalButtonPressed, (someObject) =>
            {
                _audioController.AudioController2D.PlayOneSound(ClickSound, 1);
                SetGameMode(EGameMode.Survival);
            });

            // On each lobby state change, the create button, input field and both mode buttons are
            // enabled only in the Normal state and disabled in any other.
            _stateController.Subscribe((lobbyState) =>
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.CreateRoomButtonSetState, lobbyState == ELobbyState.Normal);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.InputFieldSetState, lobbyState == ELobbyState.Normal);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, lobbyState == ELobbyState.Normal);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, lobbyState == ELobbyState.Normal);
            });
        }

        private void SetGameMode(EGameMode gameMode)
        {
            _gameMode = gameMode;
            // The mode's enum name, such as Survival, is sent as the label text.
            _binder.InvokeEvent(ERoomCreatorLogicUnit.SetCurrentModeText, gameMode.ToString());
            SetGameModeButtonsStates(_gameMode);
        }

        /// <summary>
        /// Disables the button of the mode already chosen and enables the other, so with Survival
        /// chosen only the Deathmatch button can be pressed.
        /// </summary>
        private void SetGameModeButtonsStates(EGameMode gameMode)
        {
            if (_gameMode == EGameMode.Deathmatch)
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, false);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, true);
            }
            else if (_gameMode == EGameMode.Survival)
            {
                _binder.InvokeEvent(ERoomCreatorLogicUnit.DeathmatchButtonSetState, true);
                _binder.InvokeEvent(ERoomCreatorLogicUnit.SurvivalButtonSetState, false);
            }
        }

        private void CreateRoom(object someObject)
        {            
            var inputData = (string)someObject;

            // With no callback set, pressing create still plays the click but does nothing else.
            _callback?.Invoke(inputData, _gameMode);
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1);
        }

        private void OnLanguageChange()
        {
            _binder.InvokeEvent(ERoomCreatorLogicUnit.Retranslate, null);
        }

        public void SetOnCreateRoom(Action<string, EGameMode> callback)
        {
            _callback = callback;
        }

        public void Show()
        {
            _binder.InvokeEvent(ERoomCreatorLogicUnit.ShowWindow, null);
            // Applies the mode button states again, so the chosen mode's button is disabled each
            // time the window opens.
            SetGameModeButtonsStates(_gameMode);
        }

        public void Close()
        {
            _binder.InvokeEvent(ERoomCreatorLogicUnit.CloseWindow, null);
        }

        private void ShowNextWindow(object someObject)
        {            
            _audioController.AudioController2D.PlayOneSound(ClickSound, 1);
            // Plays the click, then asks the window state machine to switch to the room selector
            // window.
            _windowFsm.Advance(ELobbyWindowType.RoomSelectorWindow);
        }

        public void Dispose()
        {
            _translator.OnLanguageChange -= OnLanguageChange;
        }
    }
}
