/*
 * Puts the controls settings window under the window machine. While it is active the cursor is
 * free and game input is locked, and leaving sets a locked cursor and allowed input again. Window
 * results choose the next state: OnOpen enters this state, OnClose returns to MainMenu, and OnBack
 * goes to the general settings state.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class SettingsControlsState : IStateFSM<EBaseWindowType>
    {
        private readonly ISettingsControlsController _settingsControlsController;
        private readonly IInputController _inputController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        public SettingsControlsState(ISettingsControlsController settingsControlsController, IInputController inputController)
        {
            _settingsControlsController = settingsControlsController;
            _inputController = inputController;
        }

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;
            // Subscribed once at initialization, so OnOpen can switch into this state while
            // another state is active.
            _settingsControlsController.SubscribeWindowResult(OnSettingsControlsWindowResult);
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
            _settingsControlsController.Show();
        }

        /// <summary>
        /// The lock values are fixed, not the ones found on entry; when going back to
        /// SettingsGeneral, unlocking the cursor again is left to that state's OnEnter.
        /// </summary>
        public void OnExit(EBaseWindowType nextState)
        {
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);
            _settingsControlsController.Close();
        }

        /// <summary>
        /// Results not listed here cause no switch.
        /// </summary>
        private void OnSettingsControlsWindowResult(ESettingsControlsWindowResult result)
        {
            switch (result)
            {
                case ESettingsControlsWindowResult.OnOpen:
                    _controllerFSM.Switch(EBaseWindowType.SettingsControls);
                    break;
                case ESettingsControlsWindowResult.OnClose:
                    _controllerFSM.Switch(EBaseWindowType.MainMenu);
                    break;
                case ESettingsControlsWindowResult.OnBack:
                    _controllerFSM.Switch(EBaseWindowType.SettingsGeneral);
                    break;
            }
        }
    }
}
