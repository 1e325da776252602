/*
 * Returns the current ping, or delivers per-region pings as a dictionary callback, with timeOut
 * defaulting to 3.
 */
using System.Collections.Generic;
using System;

namespace Network.Interfaces {
    public interface INetworkPingProvider<TRegion> : IDisposable where TRegion : struct {
        void GetPings(TRegion[] regions, Action<IDictionary<TRegion, int>> getPingCallbacks, float timeOut = 3f);
        int GetPing();
    }
}
