/*
 * Declares a disposable deathmatch bot controller with an Initialization step.
 */
using System;

namespace GameCore.Game.Common.Characters.Bots.Interfaces
{
    public interface IBotDeathmatchController : IDisposable
    {
        void Initialization();
    }
}
