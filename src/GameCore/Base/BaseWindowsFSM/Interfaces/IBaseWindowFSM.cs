/*
 * Window state machine over EBaseWindowType with a parameterless Initialize.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;

namespace GameCore.Base.BaseWindowsFSM.Interfaces
{
    public interface IBaseWindowFSM : IControllerFSM<EBaseWindowType>
    {
        void Initialize();
    }
}
