/*
 * Registers each lobby window controller with the lobby window controller under its
 * ELobbyWindowType key, resolving every controller from the Zenject container when Build runs
 * rather than through the constructor. After all thirteen windows are added, it initialises the
 * lobby window state machine on MainMenu and has the lobby windows controller select MainMenu, so
 * the lobby starts on the main menu. Build can only run once the container can resolve every one
 * of these types.
 */
using GameCore.Lobby.Enums;
using General.Interfaces.EntitiesBuilders;
using Engine.Extensions.WindowController.Interfaces;
using GameCore.Lobby.RoomCreator.Interfaces;
using General.SettingsWindow.Interfaces;
using GameCore.Lobby.MainMenu.Interfaces;
using General.Shop.Bank.Interfaces;
using General.Shop.Skins.Interfaces;
using GameCore.Lobby.LobbyWindows.Interfaces;
using GameCore.Lobby.SelectMode.Interfaces;
using GameCore.Lobby.Leagues.RankWindow.Interfaces;
using GameCore.Lobby.PurchaseInProgress.Interfaces;
using Zenject;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    //--------------------------------------------------------------------------
    public class WindowControllerBuilderLobby : IWindowControllerBuilder
    {
        //----------------------------------------------------------------------
        private readonly IWindowController<ELobbyWindowType> _windowController;
        /// <summary>
        /// Kept so Build can resolve the controllers and the state machine on demand; a type that
        /// is not bound in the container makes Resolve throw during Build.
        /// </summary>
        private readonly DiContainer _container;

        //----------------------------------------------------------------------
        public WindowControllerBuilderLobby(IWindowController<ELobbyWindowType> windowController, DiContainer container)
        {
            //------------------------------------------------------------------
            _windowController = windowController;
            _container = container;
        }
        
        //----------------------------------------------------------------------
        public void Build()
        {
            // The keys registered here are the same ELobbyWindowType values that the lobby state
            // machine builder passes to Advance when a window reports a result.
            _windowController.AddWindow(ELobbyWindowType.RoomCreatorWindow, _container.Resolve<IRoomCreatorController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsLanguage, _container.Resolve<ISettingsLanguageController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsServer, _container.Resolve<ISettingsServerController>());
            _windowController.AddWindow(ELobbyWindowType.MainMenu, _container.Resolve<IMainMenuController>());
            _windowController.AddWindow(ELobbyWindowType.ShopBank, _container.Resolve<IShopBankController>());
            _windowController.AddWindow(ELobbyWindowType.ShopSkins, _container.Resolve<IShopSkinsController>());
            _windowController.AddWindow(ELobbyWindowType.General, _container.Resolve<ILobbyWindowsController>());
            _windowController.AddWindow(ELobbyWindowType.SelectMode, _container.Resolve<ISelectModeController>());
            _windowController.AddWindow(ELobbyWindowType.PurchaseInProgress, _container.Resolve<IPurchaseInProgressController>());
            _windowController.AddWindow(ELobbyWindowType.RankWindow, _container.Resolve<IRankWindowController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsGeneral, _container.Resolve<ISettingsGeneralController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsControlls, _container.Resolve<ISettingsControlsController>());
            _windowController.AddWindow(ELobbyWindowType.SettingsViewFilter, _container.Resolve<ISettingsViewFilterController>());
            
            // Runs after every AddWindow call, so the initial MainMenu state refers to a window
            // that is already registered; the state machine is resolved here instead of being
            // injected.
            _container.Resolve<Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<ELobbyWindowType>>().Initialize(ELobbyWindowType.MainMenu);
            // Also selects MainMenu in the general lobby windows controller, which keeps it in
            // step with the state machine's starting state.
            _container.Resolve<ILobbyWindowsController>().SelectWindow(ELobbyWindowType.MainMenu);
        }
    }
}
