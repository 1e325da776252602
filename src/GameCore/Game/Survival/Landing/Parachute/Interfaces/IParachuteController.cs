/*
 * Parachute logic object. InitializeAirdrop takes an opening delay that defaults to 1.0 when
 * omitted, and OnAirDrop is raised as a parameterless event.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Enums;
using System;

namespace GameCore.Game.Survival.Landing.Parachute.Interfaces
{
    public interface IParachuteController :
        ILogic<EParachuteControllerLogicUnit>
    {
        void InitializeAirdrop(float timeToOpenParachute = 1.0f);
        event Action OnAirDrop;
    }
}
