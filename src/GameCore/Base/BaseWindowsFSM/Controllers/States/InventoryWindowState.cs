/*
 * Ties the inventory window to the window machine. The window's own open and close results drive
 * switches into this state or back to MainMenu, and entering or leaving the state shows or closes
 * the window.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class InventoryWindowState : IStateFSM<EBaseWindowType>
    {
        private readonly IInventoryWindow _inventoryWindow;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        public InventoryWindowState( IInventoryWindow inventoryWindow)
        {
            _inventoryWindow = inventoryWindow;
        }

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;

            // Subscribed at initialization, so an OnOpen result can reach the machine while this
            // state is not yet active.
            _inventoryWindow.SubscribeWindowResult(OnInventoryWindowResult);
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            _inventoryWindow.Show();
        }

        public void OnExit(EBaseWindowType nextState)
        {
            _inventoryWindow.Close();
        }

        /// <summary>
        /// Results other than OnOpen and OnClose fall through without a switch.
        /// </summary>
        private void OnInventoryWindowResult(EInventoryWindowResult result)
        {
            switch (result)
            {
                case EInventoryWindowResult.OnOpen:
                    _controllerFSM.Switch(EBaseWindowType.InventoryWindow);
                    break;
                case EInventoryWindowResult.OnClose:
                    _controllerFSM.Switch(EBaseWindowType.MainMenu);
                    break;
            }
        }
    }
}
