/*
 * Declares a factory that is first given the local player and then builds one state-machine state
 * for each base window type.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Interfaces
{
    public interface IBaseWindowFSMFactory
    {
        void Initialize(IPlayer localPlayer);
        IStateFSM<EBaseWindowType> CreateState(EBaseWindowType windowType);
    }
}
