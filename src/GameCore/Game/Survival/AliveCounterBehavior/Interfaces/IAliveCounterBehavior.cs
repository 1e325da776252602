/*
 * Per-frame contract that reports CurrentAlive and MaxCharactersCount, lets the maximum be set,
 * and returns the living characters as an enumerable.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using System.Collections.Generic;

namespace GameCore.Game.Survival.AliveCounterBehavior.Interfaces
{
    public interface IAliveCounterBehavior : IUpdatable
    {
        int CurrentAlive { get; }
        int MaxCharactersCount { get; }
        void Initialize();
        void SetMaxCharactersCount(int maxCharactersCount);
        IEnumerable<ICharacter> GetAliveCharacters();
    }
}
