/*
 * Instantiates a named prefab at a given position and rotation, with the group defaulting to 0.
 */
using UnityEngine;

namespace Network.Interfaces {
    public interface INetworkObjectCreator {
        GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0);
    }
}
