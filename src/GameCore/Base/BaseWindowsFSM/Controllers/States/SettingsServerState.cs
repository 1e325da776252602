/*
 * Runs the server settings window as one state of the EBaseWindowType window state machine.
 * Initialize keeps the machine and registers for the window's results. A result then becomes a
 * Switch call, and the machine's OnEnter and OnExit open or close the window. The same calls free
 * the cursor and lock input on entry, then reverse both on exit. Initialize must come first,
 * because the result handler calls Switch on the stored machine.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class SettingsServerState : IStateFSM<EBaseWindowType>
    {
        #region Fields

        private readonly ISettingsServerController _settingsServerController;
        private readonly IInputController _inputController;
        private IControllerFSM<EBaseWindowType> _controllerFSM;

        #endregion


        #region Constructor

        public SettingsServerState(ISettingsServerController settingsServerController, IInputController inputController)
        {
            _settingsServerController = settingsServerController;
            _inputController = inputController;
        }

        #endregion


        #region Methods

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;

            _settingsServerController.SubscribeWindowResult(OnSettingsServerWindowResult);
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            // Cursor free and input locked while the window is shown. OnExit sets the opposite
            // values.
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);

            _settingsServerController.Show();
        }

        public void OnExit(EBaseWindowType nextState)
        {
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);

            _settingsServerController.Close();
        }

        /// <summary>
        /// OnOpen requests this state's own window type. OnClose goes to the main menu and OnBack
        /// to general settings. Unlisted values do nothing.
        /// </summary>
        private void OnSettingsServerWindowResult(ESettingsServerWindowResult result)
        {
            switch (result)
            {
                case ESettingsServerWindowResult.OnOpen:
                    _controllerFSM.Switch(EBaseWindowType.SettingsServer);
                    break;
                case ESettingsServerWindowResult.OnClose:
                    _controllerFSM.Switch(EBaseWindowType.MainMenu);
                    break;
                case ESettingsServerWindowResult.OnBack:
                    _controllerFSM.Switch(EBaseWindowType.SettingsGeneral);
                    break;
            }
        }

        #endregion
    }
}
