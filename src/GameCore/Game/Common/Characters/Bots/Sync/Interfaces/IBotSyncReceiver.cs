/*
 * Declares a disposable receiver of bot sync data that binds its receive events when asked.
 */
using System;

namespace GameCore.Game.Common.Characters.Bots.Sync.Interfaces
{
    public interface IBotSyncReceiver : IDisposable
    {
        void BindReceiveEvents();
    }
}
