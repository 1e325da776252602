/*
 * Runs the skins shop as one state of the window state machine. Entering it frees the cursor,
 * locks input and hides the HUD, and it ends any aiming. It then closes the base windows and swaps
 * to the dialogue camera set for skins. Exiting undoes each step, restoring the camera controller
 * recorded on entry. Purchase progress from the skins window opens and closes an in-progress
 * overlay, and the window's close result sends the machine to the main menu.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindows.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Base.DialoguesCamera.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Interfaces;
using GameCore.Lobby.Shop.Skins.Enums;
using General.Shop.Skins.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class ShopSkinsState : IStateFSM<EBaseWindowType>
    {
        #region Fields

        private readonly IShopSkinsController _shopSkinsController;
        private readonly IPurchaseInProgressController _purchaseInProgressController;
        private readonly IDialoguesCamera _dialoguesCamera;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IInputController _inputController;
        private readonly IPlayer _localPlayer;
        private readonly IHudController _hudController;
        private readonly IBaseWindowsController _baseWindowsController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;
        /// <summary>
        /// Camera controller active on entry, put back by OnExit.
        /// </summary>
        private ECameraControllerType _currentCameraControllerType;
        #endregion


        #region Constructor

        public ShopSkinsState(IShopSkinsController shopSkinsController,
            IPurchaseInProgressController purchaseInProgressController, IDialoguesCamera dialoguesCamera,
            ICameraControllerSwitcher cameraControllerSwitcher, IInputController inputController,
            IPlayer localPlayer, IHudController hudController, IBaseWindowsController baseWindowsController)
        {
            _shopSkinsController = shopSkinsController;
            _purchaseInProgressController = purchaseInProgressController;
            _dialoguesCamera = dialoguesCamera;
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _inputController = inputController;
            _localPlayer = localPlayer;
            _hudController = hudController;
            _baseWindowsController = baseWindowsController;
        }

        #endregion


        #region Methods

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;

            // Subscribes before Show, so results raised during that Show call already reach this
            // state. The skins window is shown at machine setup, not on entry.
            _shopSkinsController.SubscribeWindowResult(OnShopSkinsWindowResult);
            _shopSkinsController.Show();
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);

            _hudController.DeactivateHudRoot();

            // Aiming is stopped only when a weapon exists and is in its aim state.
            if (_localPlayer.WeaponsContainer.HasWeapon &&
                _localPlayer.WeaponsContainer.CurrentWeapon.AimBehavior.AimState)
                _localPlayer.WeaponsContainer.CurrentWeapon.AimBehavior.StopAim();

            _baseWindowsController.Close();

            // Recorded before switching to Dialogues. Reading it after the switch would store
            // Dialogues and break the restore in OnExit.
            _currentCameraControllerType = _cameraControllerSwitcher.CurrentType;
            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.Dialogues);
            _dialoguesCamera.SetCamera(Dialogues.Enums.EDialogType.ShopSkins);
        }

        public void OnExit(EBaseWindowType nextState)
        {
            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);

            _hudController.ActivateHudRoot();

            // Ends the dialogue camera first, then restores the recorded controller.
            _dialoguesCamera.Break();
            _cameraControllerSwitcher.SetCameraController(_currentCameraControllerType);

            _baseWindowsController.Show();
        }

        /// <summary>
        /// OnPurchaseProcess shows the in-progress overlay and OnPurchaseComplited hides it,
        /// without changing state. OnClose returns to the main menu.
        /// </summary>
        private void OnShopSkinsWindowResult(EShopSkinsWindowResult result)
        {
            switch (result)
            {
                case EShopSkinsWindowResult.OnPurchaseProcess:
                    _purchaseInProgressController.Show();
                    break;
                case EShopSkinsWindowResult.OnPurchaseComplited:
                    _purchaseInProgressController.Close();
                    break;
                case EShopSkinsWindowResult.OnClose:
                    _controllerFSM.Switch(EBaseWindowType.MainMenu);
                    break;
            }
        }

        #endregion
    }
}
