/*
 * Events travel under a byte id, as either a byte-keyed dictionary or a plain object, and arrive
 * through the matching receive event together with the sender's id. Player connect, disconnect and
 * master change events each carry an int. Raise methods come in a plain form and a Master form for
 * both payload shapes.
 */
using System;
using System.Collections.Generic;

namespace Network.Interfaces {
    public enum ETargetGroup {
        All,
        Others
    }

    public delegate void NetworkEventDelegate(byte eventId, object content, int senderId);
    public delegate void NetworkDictionaryEventDelegate(byte eventId, IDictionary<byte, object> content, int senderId);

    public interface INetworkEventSystem : IDisposable {
        event Action<int> OnPlayerConnected;
        event Action<int> OnPlayerDisconnected;

        event NetworkDictionaryEventDelegate OnReciveDictionaryEvent;
        event NetworkEventDelegate OnReciveEvent;

        event Action<int> OnChangeMaster;

        bool LocalPlayerIsMaster { get; }
        void RaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup);
        void MasterRaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup);

        void RaiseEvent(byte eventId, object content, ETargetGroup targetGroup);
        void MasterRaiseEvent(byte eventId, object content, ETargetGroup targetGroup);
    }
}
