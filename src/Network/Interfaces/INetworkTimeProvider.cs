/*
 * Exposes two double time values, NetworkTime and NetworkTimeToWrapAround.
 */
using System;

namespace Network.Interfaces {
    public interface INetworkTimeProvider : IDisposable {
        double NetworkTimeToWrapAround { get; }
        double NetworkTime { get; }
    }
}
