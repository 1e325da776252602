/*
 * Shows the base windows while this state is active and closes them when it is left, the reverse
 * of what DialoguesState does with the same controller.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Base.BaseWindows.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class GeneralState : IStateFSM<EBaseWindowType>
    {
        private readonly IBaseWindowsController _baseWindowsController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        public GeneralState(IBaseWindowsController baseWindowsController)
        {
            _baseWindowsController = baseWindowsController;
        }

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            _baseWindowsController.Show();
        }

        /// <summary>
        /// The base windows stay closed after leaving unless the next state shows them.
        /// </summary>
        public void OnExit(EBaseWindowType nextState)
        {
            _baseWindowsController.Close();
        }
    }
}
