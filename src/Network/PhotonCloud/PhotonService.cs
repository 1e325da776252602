/*
 * Turns on Photon message processing on Awake and disconnects when the application quits.
 */
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonService : MonoBehaviour
    {
        private void Awake()
        {
            PhotonNetwork.isMessageQueueRunning = true;
        }

        private void OnApplicationQuit()
        {
            PhotonNetwork.Disconnect();
        }
    }
}
