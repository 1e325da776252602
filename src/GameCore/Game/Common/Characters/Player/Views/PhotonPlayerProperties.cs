/*
 * Exposes the custom properties of the Photon player who owns this object's view as a string-keyed
 * store, and runs per-key callbacks when Photon reports changes to them. Each read, write and
 * clear resolves the owner again at call time, falling back to the local player when there is no
 * view. Handlers are kept per property name. OnPhotonPlayerPropertiesChanged filters Photon's
 * room-wide callback down to that owner and fires the handlers of each changed string key. Dispose
 * drops only the local handlers and leaves the networked properties as they are.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Network.Interfaces;
using Photon;

namespace GameCore.Game.Common.Characters.Player.Views
{
    public class PhotonPlayerProperties : PunBehaviour, INetworkProperties
    {
        /// <summary>
        /// One multicast delegate per property name; a key is removed once its last handler is
        /// unsubscribed, so the map never holds null entries.
        /// </summary>
        private readonly Dictionary<string, Action> _subscribers = new Dictionary<string, Action>();

        public bool LocalPlayerIsMaster => PhotonNetwork.isMasterClient;

        private PhotonPlayer Owner
        {
            get
            {
                var view = photonView;
                if (view == null)
                    return PhotonNetwork.player;

                // An unowned view counts as the local player's only when isMine is true; otherwise
                // the owner is null, SetProperty does nothing and GetProperty returns null.
                return view.owner ?? (view.isMine ? PhotonNetwork.player : null);
            }
        }

        public void SetProperty(string propName, object value)
        {
            Owner?.SetCustomProperties(new Hashtable { { propName, value } });
        }

        public object GetProperty(string propName)
        {
            return Owner?.CustomProperties[propName];
        }

        public void SubscribeChangeProperty(string propName, Action onChange)
        {
            _subscribers.TryGetValue(propName, out var current);
            // For a new key TryGetValue leaves current null, and null + onChange is just onChange;
            // subscribing the same handler twice makes it run twice per change.
            _subscribers[propName] = current + onChange;
        }

        public void UnSubscribeChangeProperty(string propName, Action onChange)
        {
            if (!_subscribers.TryGetValue(propName, out var current))
                return;

            current -= onChange;
            if (current == null)
                _subscribers.Remove(propName);
            else
                _subscribers[propName] = current;
        }

        public void ClearProperties()
        {
            var owner = Owner;
            if (owner == null || owner.CustomProperties.Count == 0)
                return;

            var cleared = new Hashtable();
            // Keys are copied first so the table is not read while it changes; in Photon, sending
            // a key with a null value deletes that property.
            foreach (var key in owner.CustomProperties.Keys.ToArray())
                cleared[key] = null;

            owner.SetCustomProperties(cleared);
        }

        public override void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
            if (playerAndUpdatedProps == null || playerAndUpdatedProps.Length < 2)
                return;

            var player = playerAndUpdatedProps[0] as PhotonPlayer;
            var changed = playerAndUpdatedProps[1] as Hashtable;
            // Photon raises this callback for every player in the room, so changes to anyone but
            // this view's owner are ignored.
            if (player == null || changed == null || player != Owner)
                return;

            // Non-string keys are skipped because handlers are registered by string name only.
            foreach (var key in changed.Keys.OfType<string>().ToArray())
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
