/*
 * Sets up input for the landing phase. It wipes every subscription on the shared input controller,
 * then sends aim-axis values to the airplane camera's aim direction and opens the general settings
 * window on an Escape press. The player argument is not used, and Dispose does nothing.
 */
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.InputController.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;

namespace GameCore.Game.Common.InputController.Controllers
{
    public class LandingInputBuilder : IInputBuilder
    {
        private readonly IInputController _inputController;
        private readonly IAirplaneController _airplaneController;
        private readonly IWindowFSM<EGameWindowType> _windowFsm;

        public LandingInputBuilder(IInputController inputController, IAirplaneController airplaneController,
            IWindowFSM<EGameWindowType> windowFsm)
        {
            _inputController = inputController;
            _airplaneController = airplaneController;
            _windowFsm = windowFsm;
        }

        public void BuildLocalPlayerInput(IPlayer player)
        {
            // Clearing first removes handlers left by any earlier phase, lock-state listeners
            // included, so only the two below stay active.
            _inputController.UnSubscribeAll();
            // The method group binds to the camera controller instance present at this call. A
            // controller swapped in later would not get aim input until this runs again.
            _inputController.SubscribeAxis(EInputEvents.AimAxis,
                _airplaneController.AirplaneCameraController.SetAimDirection);
            _inputController.SubscribeButtons(EInputEvents.EscButton,
                () => _windowFsm.Advance(EGameWindowType.SettingsGeneral));
        }

        public void Dispose()
        {
        }
    }
}
