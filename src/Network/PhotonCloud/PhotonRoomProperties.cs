/*
 * Reads and writes the current room's custom properties and notifies subscribers per key.
 * Subscribers for a key are combined into one multicast Action. When Photon reports changed
 * properties, each string key that has subscribers invokes its delegate. Outside a room, writes do
 * nothing, reads return null and ClearProperties returns early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Network.Interfaces;
using Photon;

namespace Network.PhotonCloud
{
    public class PhotonRoomProperties : PunBehaviour, INetworkProperties
    {
        private readonly Dictionary<string, Action> _subscribers = new Dictionary<string, Action>();

        public bool LocalPlayerIsMaster
        {
            get { return PhotonNetwork.isMasterClient; }
        }

        public void SetProperty(string propName, object value)
        {
            var room = PhotonNetwork.room;
            if (room != null)
                room.SetCustomProperties(new Hashtable { { propName, value } });
        }

        public object GetProperty(string propName)
        {
            var room = PhotonNetwork.room;
            return room != null ? room.CustomProperties[propName] : null;
        }

        public void SubscribeChangeProperty(string propName, Action onChange)
        {
            _subscribers.TryGetValue(propName, out var current);
            // A missing key gives a null current delegate, and null + onChange is just onChange.
            // Subscribing the same delegate twice makes it run twice.
            _subscribers[propName] = current + onChange;
        }

        public void UnSubscribeChangeProperty(string propName, Action onChange)
        {
            if (!_subscribers.TryGetValue(propName, out var current))
                return;

            // When the last delegate is removed the result is null, and the key is dropped from
            // the dictionary.
            current -= onChange;
            if (current == null)
                _subscribers.Remove(propName);
            else
                _subscribers[propName] = current;
        }

        public void ClearProperties()
        {
            var room = PhotonNetwork.room;
            if (room == null)
                return;

            var cleared = new Hashtable();
            // Each key not listed in the lobby is set to null, which Photon treats as deleting
            // that property, while the lobby-listed keys stay. A non-string key yields null for
            // the lookup and is cleared.
            foreach (var key in room.CustomProperties.Keys.Where(key => !room.PropertiesListedInLobby.Contains(key as string)))
                cleared[key] = null;

            if (cleared.Count > 0)
                room.SetCustomProperties(cleared);
        }

        public override void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
        {
            // Non-string keys are skipped, since subscriptions are keyed by string.
            foreach (var key in propertiesThatChanged.Keys.OfType<string>().ToArray())
            {
                if (_subscribers.TryGetValue(key, out var onChange))
                    onChange?.Invoke();
            }
        }

        public void Dispose()
        {
            _subscribers.Clear();
        }
    }
}
