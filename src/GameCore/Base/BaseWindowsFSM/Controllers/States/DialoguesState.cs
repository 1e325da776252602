/*
 * Runs the dialogue mode of the window machine. On enter it frees the cursor, locks input, hides
 * the weapon HUD elements, ends aiming, switches to the dialogue camera and opens the dialogue
 * window; on exit it reverses each of these. The dialogue type comes from the place trigger the
 * player is currently in, and the dialogue content is loaded once the dialogue camera calls back.
 * Closing the dialogue window sends the machine to MainMenu.
 */
using System;
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Base.Dialogues.Enums;
using GameCore.Base.Dialogues.Interfaces;
using GameCore.Base.DialoguesCamera.Interfaces;
using GameCore.Base.TriggersControllers.Enums;
using GameCore.Base.TriggersControllers.Interfaces;
using GameCore.Base.BaseWindows.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class DialoguesState : IStateFSM<EBaseWindowType>
    {
        private readonly IInputController _inputController;
        private readonly IDialoguesController _dialoguesController;
        private readonly IBaseWindowsController _baseWindowsController;
        private readonly IHudController _hudController;
        private readonly IBasePlaceTriggerController _placeTriggerController;
        private readonly IDialoguesCamera _dialoguesCamera;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IDialoguesDataProvider _dialoguesDataProvider;
        private readonly IPlayer _localPlayer;

        private IControllerFSM<EBaseWindowType> _controllerFSM;
        /// <summary>
        /// Camera controller that was active before entering, saved in OnEnter and restored in
        /// OnExit.
        /// </summary>
        private ECameraControllerType _currentCameraControllerType;

        public DialoguesState(IDialoguesController dialoguesController, IInputController inputController, 
            IHudController hudController, IBaseWindowsController baseWindowsController, IBasePlaceTriggerController placeTriggerController,
            IDialoguesCamera dialoguesCamera, ICameraControllerSwitcher cameraControllerSwitcher, IDialoguesDataProvider dialoguesDataProvider,
            IPlayer localPlayer)
        {
            _dialoguesController = dialoguesController;
            _inputController = inputController;
            _hudController = hudController;
            _baseWindowsController = baseWindowsController;
            _placeTriggerController = placeTriggerController;
            _dialoguesCamera = dialoguesCamera;
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _dialoguesDataProvider = dialoguesDataProvider;
            _localPlayer = localPlayer;
        }

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;

            // This class never unsubscribes, so window results are handled even while another
            // state is active.
            _dialoguesController.SubscribeWindowResult(OnDialoguesWindowResult);
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);

            _hudController.SetElementState(EHudControllerElement.WeaponSelector, false);
            _hudController.SetElementState(EHudControllerElement.SwitchCameraButton, false);

            // Aiming is stopped only when a weapon is held and is being aimed; CurrentWeapon is
            // not read when HasWeapon is false.
            if (_localPlayer.WeaponsContainer.HasWeapon && _localPlayer.WeaponsContainer.CurrentWeapon.AimBehavior.AimState)
            {
                _localPlayer.WeaponsContainer.CurrentWeapon.AimBehavior.StopAim();
            }

            // Read before SetCameraController changes it; swapping these two lines would save the
            // dialogue camera type, and OnExit would then not return to the previous camera.
            _currentCameraControllerType = _cameraControllerSwitcher.CurrentType;
            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.Dialogues);

            _baseWindowsController.Close();
            _dialoguesController.Show();

            // Only the Rank trigger maps to a dialog type; any other current trigger throws
            // ArgumentException here, after the input, HUD, camera and window steps above have
            // already run.
            EDialogType dialogType = GetDialogType(_placeTriggerController.CurrentPlaceTrigger);

            _dialoguesCamera.SetCamera(dialogType);
            // The dialogue text is set only when the dialogue camera invokes this callback, using
            // the dialogType captured on this entry.
            _dialoguesCamera.Subscribe(() =>
            {
                _dialoguesController.SetDialog(_dialoguesDataProvider.GetDialogue(dialogType));
            });
        }

        /// <summary>
        /// Sets fixed values (locked cursor, allowed input, visible HUD elements) rather than
        /// restoring whatever was in place before entering.
        /// </summary>
        public void OnExit(EBaseWindowType nextState)
        {
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);

            _hudController.SetElementState(EHudControllerElement.WeaponSelector, true);
            _hudController.SetElementState(EHudControllerElement.SwitchCameraButton, true);

            _baseWindowsController.Show();

            _dialoguesController.Close();
            _dialoguesCamera.Break();
            // Returns to the camera controller saved in OnEnter.
            _cameraControllerSwitcher.SetCameraController(_currentCameraControllerType);
        }

        /// <summary>
        /// Only OnClose is acted on, and other results are ignored. MainMenu's OnEnter does
        /// nothing, so restoring input, HUD and camera is left to this state's OnExit.
        /// </summary>
        private void OnDialoguesWindowResult(EDialoguesWindowsResult result)
        {
            if (result == EDialoguesWindowsResult.OnClose)
            {
                _controllerFSM.Switch(EBaseWindowType.MainMenu);
            }
        }

        private EDialogType GetDialogType(EBasePlaceTrigger placeTrigger)
        {
            if (placeTrigger == EBasePlaceTrigger.Rank)
                return EDialogType.Rank;
            else
                throw new ArgumentException("Unknown place trigger: " + placeTrigger);
        }
    }
}
