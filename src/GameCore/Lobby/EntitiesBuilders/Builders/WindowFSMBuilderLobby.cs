/*
 * Turns the window results reported by the settings, shop and rank controllers into transitions of
 * the lobby window state machine. Build subscribes one private handler per controller, and each
 * handler switches on that controller's result enum and calls Advance with the window to show
 * next. Close results lead to MainMenu, back results from the controls, language, server and
 * view-filter windows lead to SettingsGeneral, and purchase results move between a shop window and
 * PurchaseInProgress. Result values without a case are ignored and leave the current window
 * unchanged.
 */
using General.Interfaces.EntitiesBuilders;
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Lobby.Enums;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.SettingsWindow.Interfaces;
using GameCore.Lobby.Leagues.RankWindow.Interfaces;
using General.SettingsWindow.Enums;
using GameCore.Lobby.Shop.Skins.Enums;
using GameCore.Lobby.Leagues.RankWindow.Enums;
using General.Shop.Bank.Enums;
using General.Shop.Bank.Interfaces;
using General.Shop.Skins.Interfaces;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    //--------------------------------------------------------------------------
    public class WindowFSMBuilderLobby : IWindowFSMBuilder
    {
        //----------------------------------------------------------------------
        private readonly IWindowFSM<ELobbyWindowType> _windowFSM;
        /// <summary>
        /// These controllers are held only so Build can subscribe to them; after that, the handlers
        /// use only the state machine.
        /// </summary>
        private readonly ISettingsGeneralController _settingsGeneralController;
        private readonly ISettingsControlsController _settingsControlsController;
        private readonly ISettingsLanguageController _settingsLanguageController;
        private readonly ISettingsServerController _settingsServerController;
        private readonly IShopBankController _shopBankController;
        private readonly IRankWindowController _rankWindowController;
        private readonly ISettingsViewFilterController _settingsViewFilterController;
        private readonly IShopSkinsController _shopSkinsController;
        
        //----------------------------------------------------------------------
        public WindowFSMBuilderLobby(IWindowFSM<ELobbyWindowType> windowFSM, 
                                    ISettingsGeneralController settingsGeneralController,
                                    ISettingsControlsController settingsControlsController,
                                    IRankWindowController rankWindowController, 
                                    ISettingsLanguageController settingsLanguageController, 
                                    ISettingsServerController settingsServerController, 
                                    IShopBankController shopBankController,
                                    ISettingsViewFilterController settingsViewFilterController, 
                                    IShopSkinsController shopSkinsController)
        {
            //------------------------------------------------------------------
            _windowFSM = windowFSM;
            _settingsGeneralController = settingsGeneralController;
            _settingsControlsController = settingsControlsController;
            _settingsLanguageController = settingsLanguageController;
            _settingsServerController = settingsServerController;
            _shopBankController = shopBankController;
            _rankWindowController = rankWindowController;
            _settingsViewFilterController = settingsViewFilterController;
            _shopSkinsController = shopSkinsController;
        }

        //----------------------------------------------------------------------
        public void Build()
        {
            // Until Build runs, results raised by these controllers cause no transitions here,
            // because the handlers are attached only by these calls.
            _settingsGeneralController.SubscribeWindowResult(OnSettingsGeneralWindowResult);
            _settingsControlsController.SubscribeWindowResult(OnSettingsControlsWindowResult);
            _settingsLanguageController.SubscribeWindowResult(OnSettingsLanguageWindowResult);
            _settingsServerController.SubscribeWindowResult(OnSettingsServerWindowResult);
            _settingsViewFilterController.SubscribeWindowResult(OnSettingsViewFilterWindowResult);
            _shopSkinsController.SubscribeWindowResult(OnShopSkinsWindowResult);
            _shopBankController.SubscribeWindowResult(OnShopBankWindowResult);
            _rankWindowController.SubscribeWindowResult(OnRankWindowWindowResult);
        }

        //----------------------------------------------------------------------
        private void OnShopSkinsWindowResult(EShopSkinsWindowResult result)
        {
            // OnSkins and OnPurchaseComplited both advance to ShopSkins, so switching tabs and
            // finishing a purchase both land on the skin shop, while OnBank moves across to the
            // bank window.
            switch(result)
            {
                case EShopSkinsWindowResult.OnSkins:
                    _windowFSM.Advance(ELobbyWindowType.ShopSkins);
                    break;

                case EShopSkinsWindowResult.OnBank:
                    _windowFSM.Advance(ELobbyWindowType.ShopBank);
                    break;

                // A purchase puts PurchaseInProgress in front, and the completion case below
                // brings back ShopSkins. For example, OnPurchaseProcess followed by
                // OnPurchaseComplited moves through ShopSkins, PurchaseInProgress and ShopSkins.
                case EShopSkinsWindowResult.OnPurchaseProcess:
                    _windowFSM.Advance(ELobbyWindowType.PurchaseInProgress);
                    break;
                
                case EShopSkinsWindowResult.OnPurchaseComplited:
                    _windowFSM.Advance(ELobbyWindowType.ShopSkins);
                    break;

                case EShopSkinsWindowResult.OnClose:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;
            }
        }

        //----------------------------------------------------------------------
        private void OnSettingsGeneralWindowResult(ESettingsGeneralWindowResult result)
        {
            // Only open and close are handled here; the settings sub-windows below return to
            // SettingsGeneral on OnBack, and from SettingsGeneral an OnClose leads to MainMenu.
            switch(result)
            {
                case ESettingsGeneralWindowResult.OnOpen:
                    _windowFSM.Advance(ELobbyWindowType.SettingsGeneral);
                    break;

                case ESettingsGeneralWindowResult.OnClose:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;
            }
        }

        //----------------------------------------------------------------------
        private void OnSettingsControlsWindowResult(ESettingsControlsWindowResult result)
        {
            // OnOpen advances to SettingsControlls, the key under which the controls window is
            // registered. For example, OnOpen then OnBack ends on SettingsGeneral, while OnOpen
            // then OnClose skips it and ends on MainMenu.
            switch(result)
            {
                case ESettingsControlsWindowResult.OnOpen:
                    _windowFSM.Advance(ELobbyWindowType.SettingsControlls);
                    break;

                case ESettingsControlsWindowResult.OnClose:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;

                case ESettingsControlsWindowResult.OnBack:
                    _windowFSM.Advance(ELobbyWindowType.SettingsGeneral);
                    break;
            }
        }

        //----------------------------------------------------------------------
        private void OnSettingsLanguageWindowResult(ESettingsLanguageWindowResult result)
        {
            // Same three-way mapping as the controls handler, with SettingsLanguage as the window
            // that opens.
            switch(result)
            {
                case ESettingsLanguageWindowResult.OnOpen:
                    _windowFSM.Advance(ELobbyWindowType.SettingsLanguage);
                    break;

                case ESettingsLanguageWindowResult.OnClose:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;

                case ESettingsLanguageWindowResult.OnBack:
                    _windowFSM.Advance(ELobbyWindowType.SettingsGeneral);
                    break;
            }
        }

        //----------------------------------------------------------------------
        private void OnSettingsServerWindowResult(ESettingsServerWindowResult result)
        {
            // Same pattern again, with SettingsServer as the window that opens.
            switch(result)
            {
                case ESettingsServerWindowResult.OnOpen:
                    _windowFSM.Advance(ELobbyWindowType.SettingsServer);
                    break;

                case ESettingsServerWindowResult.OnClose:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;

                case ESettingsServerWindowResult.OnBack:
                    _windowFSM.Advance(ELobbyWindowType.SettingsGeneral);
                    break;
            }
        }

        //----------------------------------------------------------------------
        private void OnShopBankWindowResult(EShopBankWindowResult result)
        {
            // Mirrors the skin-shop handler from the bank side: OnSkins switches to ShopSkins, and
            // a completed purchase returns to ShopBank rather than ShopSkins, so each shop gets
            // its own window back after PurchaseInProgress.
            switch(result)
            {
                case EShopBankWindowResult.OnOpen:
                    _windowFSM.Advance(ELobbyWindowType.ShopBank);
                    break;

                case EShopBankWindowResult.OnSkins:
                    _windowFSM.Advance(ELobbyWindowType.ShopSkins);
                    break;

                case EShopBankWindowResult.OnClose:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;

                case EShopBankWindowResult.OnPurchaseProcess:
                    _windowFSM.Advance(ELobbyWindowType.PurchaseInProgress);
                    break;
                
                case EShopBankWindowResult.OnPurchaseComplited:
                    _windowFSM.Advance(ELobbyWindowType.ShopBank);
                    break;
            }
        }

        //----------------------------------------------------------------------
        private void OnRankWindowWindowResult(ERankWindowResult result)
        {
            // The rank result enum uses Open and Close rather than OnOpen and OnClose; only these
            // two values cause a transition.
            switch(result)
            {
                case ERankWindowResult.Open:
                    _windowFSM.Advance(ELobbyWindowType.RankWindow);
                    break;

                case ERankWindowResult.Close:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;
            }
        }

        //----------------------------------------------------------------------
        private void OnSettingsViewFilterWindowResult(ESettingsViewFilterWindowResult result)
        {
            // The view filter behaves like the other settings sub-windows: OnOpen shows
            // SettingsViewFilter, OnBack returns to SettingsGeneral and OnClose goes to MainMenu.
            switch(result)
            {
                case ESettingsViewFilterWindowResult.OnOpen:
                    _windowFSM.Advance(ELobbyWindowType.SettingsViewFilter);
                    break;

                case ESettingsViewFilterWindowResult.OnBack:
                    _windowFSM.Advance(ELobbyWindowType.SettingsGeneral);
                    break;

                case ESettingsViewFilterWindowResult.OnClose:
                    _windowFSM.Advance(ELobbyWindowType.MainMenu);
                    break;
            }
        }
    }
}
