/*
 * Declares disposable survival-results operations that Initialize sets up with the local player.
 */
using System;
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Interfaces
{
    public interface ISurvivalResultsOperations : IDisposable
    {
        void Initialize(IPlayer localPlayer);
    }
}
