/*
 * Declares barrel sync: initialize it, then send explosion events with the bullet owner id.
 */
using System;

namespace GameCore.Game.Common.Barrels.Interfaces
{
    public interface IBarrelsSyncManager : IDisposable
    {
        void Initialize();
        void SendEventExplosion(IBarrel barrel, int bulletOwnerId);
    }
}
