/*
 * Declares an updatable, disposable sender of bot sync data that binds its send events.
 */
using Engine.Extensions.Unity.Interfaces;
using System;

namespace GameCore.Game.Common.Characters.Bots.Sync.Interfaces
{
    public interface IBotSyncSender : IUpdatable, IDisposable
    {
        void BindSendEvents();
    }
}
