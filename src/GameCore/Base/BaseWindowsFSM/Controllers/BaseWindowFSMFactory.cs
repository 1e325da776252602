/*
 * Turns each EBaseWindowType into its state object, handing each state only the window controllers
 * and services it drives. The factory is built with all those services, and Initialize then stores
 * the local player. CreateState reads that player at the moment it builds the ShopBank, ShopSkins
 * and Dialogues states, so Initialize must run before the state machine's constructor calls
 * CreateState for each enum value. An enum value without a case here makes CreateState throw,
 * which fails the whole state machine construction.
 */
using System;
using GameCore.Base.BaseWindowsFSM.Enums;
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Controllers.States;
using GameCore.Base.BaseWindowFSM.Controllers.States;
using GameCore.Base.BaseWindowsFSM.Interfaces;
using GameCore.Base.Dialogues.Interfaces;
using GameCore.Base.DialoguesCamera.Interfaces;
using GameCore.Base.TriggersControllers.Interfaces;
using GameCore.Base.BaseWindows.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Interfaces;
using General.SettingsWindow.Interfaces;
using General.Shop.Bank.Interfaces;
using General.Shop.Skins.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers
{
    public class BaseWindowFSMFactory : IBaseWindowFSMFactory
    {
        /// <summary>
        /// Shared services: the same instance of each is passed to every state that needs it; for
        /// example, the input controller goes to MainMenu, Dialogues, both shop states and the
        /// settings states.
        /// </summary>
        private readonly IDialoguesController _dialoguesController;
        private readonly IBaseWindowsController _baseWindowsController;
        private readonly IInventoryWindow _inventoryWindow;
        private readonly IPurchaseInProgressController _purchaseInProgressController;
        private readonly ISettingsControlsController _settingsControlsController;
        private readonly ISettingsGeneralController _settingsGeneralController;
        private readonly ISettingsLanguageController _settingsLanguageController;
        private readonly ISettingsServerController _settingsServerController;
        private readonly IShopBankController _shopBankController;
        private readonly IShopSkinsController _shopSkinsController;
        private readonly ISettingsViewFilterController _settingsViewFilter;
        private readonly IInputController _inputController;
        private readonly IHudController _hudController;
        private readonly IBasePlaceTriggerController _placeTriggerController;
        private readonly IDialoguesCamera _dialoguesCamera;
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private readonly IDialoguesDataProvider _dialoguesDataProvider;

        /// <summary>
        /// Not readonly and not set by the constructor, so it stays null until Initialize is
        /// called.
        /// </summary>
        private IPlayer _localPlayer;

        public BaseWindowFSMFactory(IDialoguesController dialoguesController, IBaseWindowsController baseWindowsController,
              IInventoryWindow inventoryWindow, IPurchaseInProgressController purchaseInProgressController, 
              IInputController inputController, ISettingsControlsController settingsControlsController, ISettingsGeneralController settingsGeneralController, 
              ISettingsLanguageController settingsLanguageController, ISettingsServerController settingsServerController, IShopBankController shopBankController,
              IHudController hudController, IBasePlaceTriggerController placeTriggerController, IDialoguesCamera dialoguesCamera,
              ICameraControllerSwitcher cameraControllerSwitcher, IDialoguesDataProvider dialoguesDataProvider,
              IShopSkinsController shopSkinsController, ISettingsViewFilterController settingsViewFilter)
        {
            _dialoguesController = dialoguesController;
            _baseWindowsController = baseWindowsController;
            _inventoryWindow = inventoryWindow;
            _purchaseInProgressController = purchaseInProgressController;
            _settingsControlsController = settingsControlsController;
            _settingsGeneralController = settingsGeneralController;
            _settingsLanguageController = settingsLanguageController;
            _settingsServerController = settingsServerController;
            _shopBankController = shopBankController;
            _shopSkinsController = shopSkinsController;
            _settingsViewFilter = settingsViewFilter;
            _inputController = inputController;
            _hudController = hudController;
            _placeTriggerController = placeTriggerController;
            _dialoguesCamera = dialoguesCamera;
            _cameraControllerSwitcher = cameraControllerSwitcher;
            _dialoguesDataProvider = dialoguesDataProvider;
        }

        /// <summary>
        /// Only records the player for later CreateState calls; a state built earlier already holds
        /// the value it was passed and is not changed by this assignment.
        /// </summary>
        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
        }

        /// <summary>
        /// Builds a new state object on each call, so calling it twice for the same type gives two
        /// separate states.
        /// </summary>
        public IStateFSM<EBaseWindowType> CreateState(EBaseWindowType windowType)
        {
            switch (windowType)
            {
                case EBaseWindowType.MainMenu:
                    return new MainMenuState(_inputController);
                case EBaseWindowType.SettingsGeneral:
                    return new SettingsGeneralState(_settingsGeneralController, _inputController);
                case EBaseWindowType.SettingsControls:
                    return new SettingsControlsState(_settingsControlsController, _inputController);
                case EBaseWindowType.SettingsServer:
                    return new SettingsServerState(_settingsServerController, _inputController);
                case EBaseWindowType.InventoryWindow:
                    // Inventory and General are the two states built without the input controller,
                    // so entering them does not touch the cursor or input locks.
                    return new InventoryWindowState(_inventoryWindow);
                case EBaseWindowType.SettingsLanguage:
                    return new SettingsLanguageState(_settingsLanguageController, _inputController); 
                case EBaseWindowType.ShopBank:
                    // The two shop states take the same argument list in the same order and differ
                    // only in the shop controller passed first; both receive _localPlayer as it is
                    // at this moment.
                    return new ShopBankState(_shopBankController, _purchaseInProgressController, _dialoguesCamera, _cameraControllerSwitcher, _inputController, _localPlayer, _hudController, _baseWindowsController); 
                case EBaseWindowType.ShopSkins:
                    return new ShopSkinsState(_shopSkinsController, _purchaseInProgressController, _dialoguesCamera, _cameraControllerSwitcher, _inputController, _localPlayer, _hudController, _baseWindowsController); 
                case EBaseWindowType.Dialogues:
                    // Dialogues gets the place trigger controller and the dialogue data provider,
                    // which no other state receives, plus the local player as it is now.
                    return new DialoguesState(_dialoguesController, _inputController, _hudController, _baseWindowsController, _placeTriggerController, 
                        _dialoguesCamera, _cameraControllerSwitcher, _dialoguesDataProvider, _localPlayer); 
                case EBaseWindowType.General:
                    return new GeneralState(_baseWindowsController);
                case EBaseWindowType.SettingsViewFilter:
                    return new SettingsViewFilterState(_settingsViewFilter, _inputController);
                // Reached for any value not listed above, such as a newly added enum member; the
                // message includes that value as text.
                default:
                    throw new ArgumentException("Unknown state: " + windowType);
            }
        }
    }
}
