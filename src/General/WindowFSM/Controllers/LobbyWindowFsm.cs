/*
 * Lobby window state machine: Initialize fills a transition table and sets the start state, and
 * Advance moves through it and raises OnChangeWindow with the requested window. Each transition
 * runs a handler that tells the window controller which windows to show. Every handler except
 * PurchaseInProgress closes all windows first. General is shown with the main menu and both shops,
 * while settings, room and rank windows show alone, and PurchaseInProgress is layered over what is
 * already open. Initialize must run before Advance, since the table is empty until then.
 */
using System;
using Engine.Extensions.Fsm.Controllers;
using Engine.Extensions.Fsm.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Lobby.Enums;

namespace General.WindowFSM.Controllers
{
    public class LobbyWindowFsm : IWindowFSM<ELobbyWindowType>, IDisposable
    {
        /// <summary>
        /// Raised after every Advance with the requested type rather than a value read back from
        /// the machine; LobbyWindowsController listens to it to mark the selected tab.
        /// </summary>
        public event Action<ELobbyWindowType> OnChangeWindow;
        /// <summary>
        /// Read live from the inner machine each time.
        /// </summary>
        public ELobbyWindowType CurrentState => _fsmController.GetCurrentState();

        private readonly IWindowController<ELobbyWindowType> _windowController;
        private readonly IFsmController<ELobbyWindowType> _fsmController;

        public LobbyWindowFsm(IWindowController<ELobbyWindowType> windowController)
        {
            _windowController = windowController;
            // Each instance owns its own machine, which holds no transitions until Initialize.
            _fsmController = new FsmController<ELobbyWindowType>();
        }

        public void Initialize(ELobbyWindowType windowType)
        {
            // MainMenu can open eight windows. RankWindow is reachable only from here, and the
            // room windows only by way of RoomSelectorWindow from here.
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.ShopBank, ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.RoomSelectorWindow, RoomSelector);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SettingsServer, SettingsRegion);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SettingsLanguage, SettingsLanguage);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.ShopSkins, ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.SelectMode, SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.MainMenu, ELobbyWindowType.RankWindow, RankWindow);

            // Either shop can switch to the other shop, open settings or select mode, return to
            // the menu, or start a purchase; only the shops lead to PurchaseInProgress.
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.ShopSkins, ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.SelectMode, SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.ShopBank, ELobbyWindowType.PurchaseInProgress, PurchaseInProgress);

            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.ShopBank, ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.SelectMode, SelectMode);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.ShopSkins, ELobbyWindowType.PurchaseInProgress, PurchaseInProgress);

            // SettingsGeneral is the hub for the four sub-settings windows; SettingsControlls and
            // SettingsViewFilter are reachable only through it.
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.SettingsLanguage, SettingsLanguage);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.SettingsServer, SettingsRegion);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.SettingsControlls, SettingsControls);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.ShopBank, ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.ShopSkins, ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.SettingsGeneral, ELobbyWindowType.SettingsViewFilter, SettingsViewFilter);

            // Language, server and controls settings each lead back to SettingsGeneral, the menu
            // or the bank, but not to the skins shop.
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsLanguage, ELobbyWindowType.ShopBank, ShopBank);

            _fsmController.AddTransition(ELobbyWindowType.SettingsServer, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsServer, ELobbyWindowType.ShopBank, ShopBank);

            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.SettingsGeneral, SettingsGeneral);
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsControlls, ELobbyWindowType.ShopBank, ShopBank);

            // The view filter has no bank exit, only the menu and SettingsGeneral.
            _fsmController.AddTransition(ELobbyWindowType.SettingsViewFilter, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.SettingsViewFilter, ELobbyWindowType.SettingsGeneral, SettingsGeneral);

            _fsmController.AddTransition(ELobbyWindowType.RoomSelectorWindow, ELobbyWindowType.MainMenu, MainMenu);
            _fsmController.AddTransition(ELobbyWindowType.RoomSelectorWindow, ELobbyWindowType.RoomCreatorWindow, RoomCreator);

            // The creator can only return to the selector, so leaving it for the menu takes two
            // steps.
            _fsmController.AddTransition(ELobbyWindowType.RoomCreatorWindow, ELobbyWindowType.RoomSelectorWindow, RoomSelector);

            _fsmController.AddTransition(ELobbyWindowType.SelectMode, ELobbyWindowType.MainMenu, MainMenu);

            // A purchase can end in either shop or the menu; the handlers for those close all
            // windows, which removes the purchase overlay.
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress, ELobbyWindowType.ShopSkins, ShopSkins);
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress, ELobbyWindowType.ShopBank, ShopBank);
            _fsmController.AddTransition(ELobbyWindowType.PurchaseInProgress, ELobbyWindowType.MainMenu, MainMenu);

            _fsmController.AddTransition(ELobbyWindowType.RankWindow, ELobbyWindowType.MainMenu, MainMenu);

            // Runs after the table is filled, so the start state is set once every transition
            // exists.
            _fsmController.Initialize(windowType);
        }

        /// <summary>
        /// Closes everything, then shows the menu together with General, the window that also
        /// accompanies both shops.
        /// </summary>
        private void MainMenu()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.MainMenu);
            _windowController.ShowWindow(ELobbyWindowType.General);
        }

        private void ShopBank()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.General);
            _windowController.ShowWindow(ELobbyWindowType.ShopBank);
        }

        private void ShopSkins()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.General);
            _windowController.ShowWindow(ELobbyWindowType.ShopSkins);
        }

        /// <summary>
        /// Select mode is shown together with the main menu, without General.
        /// </summary>
        private void SelectMode()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.MainMenu);
            _windowController.ShowWindow(ELobbyWindowType.SelectMode);
        }

        /// <summary>
        /// Like the other settings, room and rank handlers, this shows a single window after
        /// closing all, with no General.
        /// </summary>
        private void SettingsGeneral()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsGeneral);
        }

        private void SettingsLanguage()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsLanguage);
        }

        /// <summary>
        /// Handles the SettingsServer state and shows the SettingsServer window.
        /// </summary>
        private void SettingsRegion()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsServer);
        }

        private void SettingsControls()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsControlls);
        }

        /// <summary>
        /// The only handler that does not close first, so the shop window that started the purchase
        /// stays open under it.
        /// </summary>
        private void PurchaseInProgress()
        {
            _windowController.ShowWindow(ELobbyWindowType.PurchaseInProgress);
        }

        private void SettingsViewFilter()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.SettingsViewFilter);
        }

        private void RoomSelector()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RoomSelectorWindow);
        }

        private void RoomCreator()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RoomCreatorWindow);
        }

        private void RankWindow()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(ELobbyWindowType.RankWindow);
        }

        /// <summary>
        /// Listeners get windowType exactly as passed, and they are notified only after the inner
        /// machine's Advance has returned.
        /// </summary>
        public void Advance(ELobbyWindowType windowType)
        {
            _fsmController.Advance(windowType);
            OnChangeWindow?.Invoke(windowType);
        }

        /// <summary>
        /// Clears all OnChangeWindow subscribers at once; the machine and the window controller are
        /// left as they are.
        /// </summary>
        public void Dispose()
        {
            OnChangeWindow = null;
        }
    }
}
