/*
 * Puts the language settings window under the window machine in the same way as the controls
 * settings state. The cursor is freed and game input locked while it is active, and on exit the
 * cursor is locked and input allowed again. OnOpen enters this state, OnClose goes to MainMenu,
 * and OnBack returns to the general settings state.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class SettingsLanguageState : IStateFSM<EBaseWindowType>
    {
        private readonly ISettingsLanguageController _settingsLanguageController;
        private readonly IInputController _inputController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        public SettingsLanguageState(ISettingsLanguageController settingsLanguageController, IInputController inputController)
        {
            _settingsLanguageController = settingsLanguageController;
            _inputController = inputController;
        }

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;
            // Subscribed once at initialization, so the window's OnOpen result can switch into
            // this state while another state is active.
            _settingsLanguageController.SubscribeWindowResult(OnSettingsLanguageWindowResult);
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
            _settingsLanguageController.Show();
        }

        /// <summary>
        /// Sets fixed lock values rather than restoring the ones found on entry.
        /// </summary>
        public void OnExit(EBaseWindowType nextState)
        {
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);
            _settingsLanguageController.Close();
        }

        /// <summary>
        /// Results not listed here cause no switch.
        /// </summary>
        private void OnSettingsLanguageWindowResult(ESettingsLanguageWindowResult result)
        {
            switch (result)
            {
                case ESettingsLanguageWindowResult.OnOpen:
                    _controllerFSM.Switch(EBaseWindowType.SettingsLanguage);
                    break;
                case ESettingsLanguageWindowResult.OnClose:
                    _controllerFSM.Switch(EBaseWindowType.MainMenu);
                    break;
                case ESettingsLanguageWindowResult.OnBack:
                    _controllerFSM.Switch(EBaseWindowType.SettingsGeneral);
                    break;
            }
        }
    }
}
