/*
 * Controls which in-game window is open through a table of allowed window-to-window transitions,
 * each tied to an action that shows the target window and sets cursor and input locks. Initialize
 * registers every pair and then starts the underlying FsmController at the given window, so it
 * must run before Advance. Advance forwards a request to that controller and then raises
 * OnChangeWindow with the requested type. Only registered pairs carry an action: InventoryWindow
 * has no direct pair to PlayersTableWindow, and SettingsControls is entered only from
 * SettingsGeneral.
 */
using System;
using Engine.Extensions.Fsm.Controllers;
using Engine.Extensions.Fsm.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.InputController.Interfaces;

namespace General.WindowFSM.Controllers
{
    public class GameWindowFsm : IWindowFSM<EGameWindowType>
    {
        /// <summary>
        /// Raised by Advance after the FSM call; Dispose drops all subscribers.
        /// </summary>
        public event Action<EGameWindowType> OnChangeWindow;

        private readonly IWindowController<EGameWindowType> _windowController;
        private readonly IInputController _inputController;

        private readonly IFsmController<EGameWindowType> _fsmController;

        public GameWindowFsm(IWindowController<EGameWindowType> windowController, IInputController inputController)
        {
            _windowController = windowController;
            _inputController = inputController;
            // Owns its own FsmController, which has no transitions until Initialize adds them.
            _fsmController = new FsmController<EGameWindowType>();
        }

        public EGameWindowType CurrentState => _fsmController.GetCurrentState();

        /// <summary>
        /// windowType is the starting state, handed to the FSM by the last call here, after every
        /// transition exists.
        /// </summary>
        public void Initialize(EGameWindowType windowType)
        {
            _fsmController.AddTransition(EGameWindowType.NothingWindow, EGameWindowType.BattleResultsWindow,
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, EGameWindowType.InventoryWindow,
                InventoryWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, EGameWindowType.PlayersTableWindow,
                PlayersTableWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, EGameWindowType.SettingsGeneral,
                SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, EGameWindowType.TakeBackpackWindow,
                TakeBackpackWindow);
            _fsmController.AddTransition(EGameWindowType.NothingWindow, EGameWindowType.FullScreenMap,
                FullScreenMapWindow);

            // From BattleResultsWindow the only exits are NothingWindow or a backpack window
            // layered on top.
            _fsmController.AddTransition(EGameWindowType.BattleResultsWindow, EGameWindowType.NothingWindow,
                NothingWindow);
            // The AsSecondWindow action keeps the current window open beneath the backpack window
            // and leaves cursor and input locks unchanged.
            _fsmController.AddTransition(EGameWindowType.BattleResultsWindow, EGameWindowType.TakeBackpackWindow,
                TakeBackpackWindowAsSecondWindow);

            _fsmController.AddTransition(EGameWindowType.InventoryWindow, EGameWindowType.NothingWindow,
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.InventoryWindow, EGameWindowType.BattleResultsWindow,
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.InventoryWindow, EGameWindowType.TakeBackpackWindow,
                TakeBackpackWindowAsSecondWindow);

            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow, EGameWindowType.NothingWindow,
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow, EGameWindowType.BattleResultsWindow,
                BattleResultsWindow);
            // From the players table, both settings windows, NothingWindow and the map, the
            // backpack opens with the regular action, which closes the current window first.
            _fsmController.AddTransition(EGameWindowType.PlayersTableWindow, EGameWindowType.TakeBackpackWindow,
                TakeBackpackWindow);

            _fsmController.AddTransition(EGameWindowType.SettingsControls, EGameWindowType.NothingWindow,
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsControls, EGameWindowType.BattleResultsWindow,
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsControls, EGameWindowType.SettingsGeneral,
                SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.SettingsControls, EGameWindowType.TakeBackpackWindow,
                TakeBackpackWindow);

            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, EGameWindowType.NothingWindow, NothingWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, EGameWindowType.BattleResultsWindow,
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, EGameWindowType.SettingsControls,
                SettingsControls);
            _fsmController.AddTransition(EGameWindowType.SettingsGeneral, EGameWindowType.TakeBackpackWindow,
                TakeBackpackWindow);

            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, EGameWindowType.NothingWindow,
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, EGameWindowType.BattleResultsWindow,
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, EGameWindowType.InventoryWindow,
                InventoryWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, EGameWindowType.PlayersTableWindow,
                PlayersTableWindow);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, EGameWindowType.SettingsGeneral,
                SettingsGeneral);
            _fsmController.AddTransition(EGameWindowType.TakeBackpackWindow, EGameWindowType.FullScreenMap,
                FullScreenMapWindow);

            _fsmController.AddTransition(EGameWindowType.FullScreenMap, EGameWindowType.NothingWindow,
                NothingWindow);
            _fsmController.AddTransition(EGameWindowType.FullScreenMap, EGameWindowType.BattleResultsWindow,
                BattleResultsWindow);
            _fsmController.AddTransition(EGameWindowType.FullScreenMap, EGameWindowType.TakeBackpackWindow,
                TakeBackpackWindow);

            _fsmController.Initialize(windowType);
        }

        #region States

        /// <summary>
        /// Modal pattern shared by most states: close everything, show one window, free the cursor
        /// and lock gameplay input.
        /// </summary>
        private void BattleResultsWindow()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.BattleResultsWindow);

            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        private void InventoryWindow()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.InventoryWindow);

            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        private void PlayersTableWindow()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.PlayersTableWindow);

            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        private void SettingsGeneral()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.SettingsGeneral);

            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        /// <summary>
        /// Skips CloseAllWindows and any input call, so the window below stays visible and keeps
        /// the locks it set.
        /// </summary>
        private void TakeBackpackWindowAsSecondWindow()
        {
            _windowController.ShowWindow(EGameWindowType.TakeBackpackWindow);
        }

        /// <summary>
        /// Frees the cursor but leaves the input lock as it was: from NothingWindow input stays
        /// unlocked, from a settings window or the players table it stays locked.
        /// </summary>
        private void TakeBackpackWindow()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.TakeBackpackWindow);

            _inputController.SetCursorLockState(false);
        }

        /// <summary>
        /// The only state that locks the cursor and unlocks input, handing control back to
        /// gameplay.
        /// </summary>
        private void NothingWindow()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.NothingWindow);

            _inputController.SetCursorLockState(true);
            _inputController.SetInputLockState(false);
        }

        private void SettingsControls()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.SettingsControls);

            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        private void FullScreenMapWindow()
        {
            _windowController.CloseAllWindows();
            _windowController.ShowWindow(EGameWindowType.FullScreenMap);

            _inputController.SetCursorLockState(false);
            _inputController.SetInputLockState(true);
        }

        #endregion

        /// <summary>
        /// Calls into the FSM first and only then notifies listeners, passing the requested type.
        /// </summary>
        public void Advance(EGameWindowType windowType)
        {
            _fsmController.Advance(windowType);
            OnChangeWindow?.Invoke(windowType);
        }

        /// <summary>
        /// Removes every OnChangeWindow subscriber; the FSM and its transitions are left in place.
        /// </summary>
        public void Dispose()
        {
            OnChangeWindow = null;
        }
    }
}
