/*
 * Spawns a prefab over the network through PhotonNetwork.Instantiate, so other clients create it
 * too; group defaults to 0.
 */
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonObjectCreator : INetworkObjectCreator
    {
        public GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0)
        {
            return PhotonNetwork.Instantiate(prefabName, position, rotation, group);
        }
    }
}
