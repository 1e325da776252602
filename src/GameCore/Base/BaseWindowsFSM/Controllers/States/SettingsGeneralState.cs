/*
 * Puts the general settings window under the window machine. The cursor is freed and game input
 * locked while it is active, and on exit the cursor is locked and input allowed again. The
 * window's OnOpen result switches into this state and OnClose returns to MainMenu; the controls
 * and language states come back here through their OnBack results.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class SettingsGeneralState : IStateFSM<EBaseWindowType>
    {
        private readonly ISettingsGeneralController _settingsGeneralController;
        private readonly IInputController _inputController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        public SettingsGeneralState(ISettingsGeneralController settingsGeneralController, IInputController inputController)
        {
            _settingsGeneralController = settingsGeneralController;
            _inputController = inputController;
        }

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;
            // Subscribed once rather than in OnEnter, so the window can request this state while
            // another one is active.
            _settingsGeneralController.SubscribeWindowResult(OnSettingsGeneralWindowResult);
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
            _settingsGeneralController.Show();
        }

        public void OnExit(EBaseWindowType nextState)
        {
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);
            _settingsGeneralController.Close();
        }

        /// <summary>
        /// Unlike the controls and language states there is no OnBack case; any unlisted result
        /// causes no switch.
        /// </summary>
        private void OnSettingsGeneralWindowResult(ESettingsGeneralWindowResult result)
        {
            switch (result)
            {
                case ESettingsGeneralWindowResult.OnOpen:
                    _controllerFSM.Switch(EBaseWindowType.SettingsGeneral);
                    break;
                case ESettingsGeneralWindowResult.OnClose:
                    _controllerFSM.Switch(EBaseWindowType.MainMenu);
                    break;
            }
        }
    }
}
