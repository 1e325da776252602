/*
 * Bridges Photon's event channel and player callbacks to interface events keyed by player ID. For
 * outgoing events, both RaiseEvent overloads and the master-only variants go through Send. For
 * incoming events, OnEvent is registered on PhotonNetwork.OnEventCall in Awake and removed in
 * OnDestroy. It then sends dictionary payloads and all other payloads to separate events. Dispose
 * drops the subscribers but leaves the Photon registration in place.
 */
using System;
using System.Collections.Generic;
using Network.Interfaces;
using Photon;

namespace Network.PhotonCloud
{
    public class PhotonEventSystem : PunBehaviour, INetworkEventSystem
    {
        public event Action<int> OnPlayerConnected;
        public event Action<int> OnPlayerDisconnected;
        public event NetworkDictionaryEventDelegate OnReciveDictionaryEvent;
        public event NetworkEventDelegate OnReciveEvent;
        public event Action<int> OnChangeMaster;

        public bool LocalPlayerIsMaster
        {
            get { return PhotonNetwork.isMasterClient; }
        }

        public void RaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup)
        {
            Send(eventId, content, targetGroup);
        }

        /// <summary>
        /// On a non-master client the call is dropped, with no error and no callback.
        /// </summary>
        public void MasterRaiseEvent(byte eventId, IDictionary<byte, object> content, ETargetGroup targetGroup)
        {
            if (PhotonNetwork.isMasterClient)
                Send(eventId, content, targetGroup);
        }

        public void RaiseEvent(byte eventId, object content, ETargetGroup targetGroup)
        {
            Send(eventId, content, targetGroup);
        }

        public void MasterRaiseEvent(byte eventId, object content, ETargetGroup targetGroup)
        {
            if (PhotonNetwork.isMasterClient)
                Send(eventId, content, targetGroup);
        }

        public override void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
            OnPlayerConnected?.Invoke(newPlayer.ID);
        }

        public override void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
            OnPlayerDisconnected?.Invoke(otherPlayer.ID);
        }

        public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
            OnChangeMaster?.Invoke(newMasterClient.ID);
        }

        public void Dispose()
        {
            OnPlayerConnected = null;
            OnPlayerDisconnected = null;
            OnReciveDictionaryEvent = null;
            OnReciveEvent = null;
            OnChangeMaster = null;
        }

        private void Awake()
        {
            PhotonNetwork.OnEventCall += OnEvent;
        }

        private void OnDestroy()
        {
            PhotonNetwork.OnEventCall -= OnEvent;
        }

        private static void Send(byte eventId, object content, ETargetGroup targetGroup)
        {
            // Any ETargetGroup other than All maps to Others, so the sender does not receive its
            // own event.
            var options = new RaiseEventOptions
            {
                Receivers = targetGroup == ETargetGroup.All ? ReceiverGroup.All : ReceiverGroup.Others
            };
            // The true argument sends the event reliably.
            PhotonNetwork.RaiseEvent(eventId, content, true, options);
        }

        private void OnEvent(byte eventCode, object content, int senderId)
        {
            // The dictionary event fires only for an IDictionary<byte, object> payload. A null
            // payload, or a dictionary with other key or value types, goes to OnReciveEvent.
            if (content is IDictionary<byte, object> dictionary)
                OnReciveDictionaryEvent?.Invoke(eventCode, dictionary, senderId);
            else
                OnReciveEvent?.Invoke(eventCode, content, senderId);
        }
    }
}
