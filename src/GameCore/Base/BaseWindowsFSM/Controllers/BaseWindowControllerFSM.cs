/*
 * Builds the window state machine: the constructor asks the factory for one state per
 * EBaseWindowType value. Initialize then gives each registered state this controller before
 * starting in MainMenu, so state callbacks that call Switch have a controller to use.
 */
using System;
using GameCore.Base.BaseWindowsFSM.Enums;
using Engine.Extensions.SimpleFsm.Controllers;
using GameCore.Base.BaseWindowsFSM.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers
{
    public class BaseWindowControllerFSM : AbstractControllerFSM<EBaseWindowType>, IBaseWindowFSM
    {
        private readonly IBaseWindowFSMFactory _windowFSMFactory;

        public BaseWindowControllerFSM(IBaseWindowFSMFactory windowFSMFactory)
        {
            _windowFSMFactory = windowFSMFactory;

            foreach (EBaseWindowType stateType in Enum.GetValues(typeof(EBaseWindowType)))
            {
                AddState(stateType, _windowFSMFactory.CreateState(stateType));
            }
        }

        public void Initialize()
        {
            foreach (var state in _stateCollections)
            {
                state.Value.Initialize(this);
            }

            Start(EBaseWindowType.MainMenu);
        }
    }
}
