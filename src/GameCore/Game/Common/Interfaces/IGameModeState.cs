/*
 * Declares an updatable, disposable game mode state that receives the local player through
 * Initialize.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using System;

namespace GameCore.Game.Common.Interfaces
{
    public interface IGameModeState : IDisposable, IUpdatable
    {
        void Initialize(IPlayer localPlayer);
    }
}
