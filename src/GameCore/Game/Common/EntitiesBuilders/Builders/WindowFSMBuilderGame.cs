/*
 * Turns result events from the two settings windows and the inventory window into transitions of
 * the game's window state machine. Build subscribes one handler per window. Each handler switches
 * on the result and calls Advance with the window type that should now be active. Opening a window
 * advances to that window's own type, and closing any of them advances to NothingWindow, the state
 * the machine starts in. Result values that have no case are ignored.
 */
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using General.Interfaces.EntitiesBuilders;
using General.SettingsWindow.Enums;
using General.SettingsWindow.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class WindowFSMBuilderGame: IWindowFSMBuilder
    {
        private readonly IWindowFSM<EGameWindowType> _windowFSM;
        private readonly ISettingsGeneralController _settingsGeneralController;
        private readonly ISettingsControlsController _settingsControlsController;
        private readonly IInventoryWindow _inventoryWindow;
        
        public WindowFSMBuilderGame(IWindowFSM<EGameWindowType> windowFSM, ISettingsGeneralController settingsGeneralController, ISettingsControlsController settingsControlsController, IInventoryWindow inventoryWindow)
        {
            _windowFSM = windowFSM;
            _settingsGeneralController = settingsGeneralController;
            _settingsControlsController = settingsControlsController;
            _inventoryWindow = inventoryWindow;
        }
        
        /// <summary>
        /// Until Build runs, open and close results from these windows leave the state machine
        /// unchanged, because nothing is subscribed.
        /// </summary>
        public void Build()
        {
            _settingsGeneralController.SubscribeWindowResult(OnSettingsGeneralControllerWindowResult);
            _settingsControlsController.SubscribeWindowResult(OnSettingsControlsControllerWindowResult);
            _inventoryWindow.SubscribeWindowResult(OnInventoryWindowWindowResult);
        }

        /// <summary>
        /// Only OnOpen and OnClose are handled here; moving to the controls page is driven by the
        /// controls window's own OnOpen result.
        /// </summary>
        private void OnSettingsGeneralControllerWindowResult(ESettingsGeneralWindowResult result)
        {
            switch (result)
            {
                case ESettingsGeneralWindowResult.OnOpen:
                    _windowFSM.Advance(EGameWindowType.SettingsGeneral);
                    break;
                
                case ESettingsGeneralWindowResult.OnClose:
                    _windowFSM.Advance(EGameWindowType.NothingWindow);
                    break;    
            }
        }
        
        private void OnSettingsControlsControllerWindowResult(ESettingsControlsWindowResult result)
        {
            switch (result)
            {
                case ESettingsControlsWindowResult.OnOpen:
                    _windowFSM.Advance(EGameWindowType.SettingsControls);
                    break;
                
                case ESettingsControlsWindowResult.OnClose:
                    _windowFSM.Advance(EGameWindowType.NothingWindow);
                    break;   
                
                // Back returns to the general settings page instead of closing. For example
                // General, then Controls, then Back shows General again, while Close on either
                // page goes straight to NothingWindow.
                case ESettingsControlsWindowResult.OnBack:
                    _windowFSM.Advance(EGameWindowType.SettingsGeneral);
                    break;   
            }
        }
        
        private void OnInventoryWindowWindowResult(EInventoryWindowResult result)
        {
            switch (result)
            {
                case EInventoryWindowResult.OnOpen:
                    _windowFSM.Advance(EGameWindowType.InventoryWindow);
                    break;
                
                case EInventoryWindowResult.OnClose:
                    _windowFSM.Advance(EGameWindowType.NothingWindow);
                    break;    
            }
        }
    }
}
