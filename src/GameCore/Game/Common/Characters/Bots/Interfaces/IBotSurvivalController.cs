/*
 * Declares an updatable, disposable survival bot controller that has an Initialization step and
 * starts a flight with an airplane controller.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotSurvivalController : IUpdatable, IDisposable
    {
        void Initialization();
        void StartFlight(IAirplaneController airplane);
    }
}
