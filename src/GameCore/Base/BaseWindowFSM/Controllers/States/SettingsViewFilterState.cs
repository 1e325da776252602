/*
 * Runs the view-filter settings window as one state of a window state machine keyed by
 * EBaseWindowType. Initialize stores the machine and subscribes to the window's results. Each
 * result then asks the machine to switch state, and the machine's OnEnter and OnExit calls open or
 * close the window and toggle the cursor and input locks. Initialize has to run before any result
 * arrives, because the result handler uses the stored machine.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;

namespace GameCore.Base.BaseWindowFSM.Controllers.States
{
    public class SettingsViewFilterState : IStateFSM<EBaseWindowType>
    {
        #region Fields

        /// <summary>
        /// Reports window results through the callback registered in Initialize.
        /// </summary>
        private readonly ISettingsViewFilterController _settingsViewFilter;
        private readonly IInputController _inputController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        #endregion


        #region Constructor

        public SettingsViewFilterState(ISettingsViewFilterController settingsViewFilter,
            IInputController inputController)
        {
            _settingsViewFilter = settingsViewFilter;
            _inputController = inputController;
        }

        #endregion


        #region Methods

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;

            _settingsViewFilter.SubscribeWindowResult(OnViewFilterWindowResult);
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            // Unlocks the cursor and locks gameplay input while the window is up. OnExit reverses
            // both flags.
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);

            _settingsViewFilter.Show();
        }

        public void OnExit(EBaseWindowType nextState)
        {
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);

            _settingsViewFilter.Close();
        }

        /// <summary>
        /// OnOpen asks for this state's own window type, so the window can request that it be
        /// opened. OnBack returns to general settings and OnClose goes to the main menu. Any other
        /// value is ignored.
        /// </summary>
        public void OnViewFilterWindowResult(ESettingsViewFilterWindowResult result)
        {
            switch (result)
            {
                case ESettingsViewFilterWindowResult.OnOpen:
                    _controllerFSM.Switch(EBaseWindowType.SettingsViewFilter);
                    break;
                case ESettingsViewFilterWindowResult.OnBack:
                    _controllerFSM.Switch(EBaseWindowType.SettingsGeneral);
                    break;
                case ESettingsViewFilterWindowResult.OnClose:
                    _controllerFSM.Switch(EBaseWindowType.MainMenu);
                    break;
            }
        }

        #endregion
    }
}
