/*
 * Disposable model sync that registers and removes SyncHandler instances.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkModelSync : IDisposable {
        void AddHandler(SyncHandler handler);
        void RemoveHanlder(SyncHandler handler);
    }
}
