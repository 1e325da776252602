/*
 * Events for networked object creation, carrying a nickname and a GameObject, and for destruction,
 * carrying a GameObject, an int id and an isLocal flag.
 */
using System;
using UnityEngine;

namespace Network.Interfaces {
    public delegate void NetworkPlayerCreatedDeleage(string nickname, GameObject playerObject);
    public delegate void NetworkPlayerDestroyedDeleage(GameObject go, int id, bool isLocal);

    public interface INetworkObjectEventProvider : IDisposable {
        event NetworkPlayerCreatedDeleage OnNetworkObjectCreated;
        event NetworkPlayerDestroyedDeleage OnNetworkOjectDestroyed;
    }
}
