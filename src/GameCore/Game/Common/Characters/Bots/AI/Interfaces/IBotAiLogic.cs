/*
 * Marker that combines IUpdatable and IDisposable for bot AI logic.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace GameCore.Game.Common.Characters.Bots.AI.Interfaces
{
    public interface IBotAiLogic : IUpdatable, IDisposable
    {
    }
}
