/*
 * String-keyed object properties that can be set, read and cleared, with change subscriptions per
 * property name and a flag for whether the local player is master.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkProperties : IDisposable {
        bool LocalPlayerIsMaster { get; }
        void SetProperty(string propName, object value);
        object GetProperty(string propName);
        void SubscribeChangeProperty(string propName, Action onChange);
        void UnSubscribeChangeProperty(string propName, Action onChange);
        void ClearProperties();
    }
}
