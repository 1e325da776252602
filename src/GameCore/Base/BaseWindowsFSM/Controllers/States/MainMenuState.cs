/*
 * The machine's starting state, with no behavior of its own: entering or leaving it changes no
 * window, input or HUD setting, so whatever the previous state's OnExit left in place stays.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Game.Common.InputController.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class MainMenuState : IStateFSM<EBaseWindowType>
    {
        private readonly IInputController _inputController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        public MainMenuState(IInputController inputController)
        {
            _inputController = inputController;
        }

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;
        }

        public void OnEnter(EBaseWindowType pastState)
        {

        }

        public void OnExit(EBaseWindowType nextState)
        {

        }
    }
}
