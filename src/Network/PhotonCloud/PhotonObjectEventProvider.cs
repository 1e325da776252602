/*
 * Relays Photon view creation and destruction to interface events while this component exists.
 * Creation is reported only for views owned by another client, with the owner's nickname, or an
 * empty string when there is no owner. Destruction is reported for every view, with the owner ID
 * and an isMine flag that lets subscribers tell local objects apart.
 */
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonObjectEventProvider : MonoBehaviour, INetworkObjectEventProvider
    {
        public event NetworkPlayerCreatedDeleage OnNetworkObjectCreated;
        public event NetworkPlayerDestroyedDeleage OnNetworkOjectDestroyed;

        private void Awake()
        {
            PhotonNetwork.OnPhotonViewInstantiated += OnViewInstantiated;
            PhotonNetwork.OnPhotonViewDestroyed += OnViewDestroyed;
        }

        private void OnDestroy()
        {
            PhotonNetwork.OnPhotonViewInstantiated -= OnViewInstantiated;
            PhotonNetwork.OnPhotonViewDestroyed -= OnViewDestroyed;
        }

        public void Dispose()
        {
            OnNetworkObjectCreated = null;
            OnNetworkOjectDestroyed = null;
        }

        private void OnViewInstantiated(PhotonView view)
        {
            if (view.isMine)
                return;

            var nickname = view.owner != null ? view.owner.NickName : string.Empty;
            OnNetworkObjectCreated?.Invoke(nickname, view.gameObject);
        }

        private void OnViewDestroyed(PhotonView view)
        {
            OnNetworkOjectDestroyed?.Invoke(view.gameObject, view.ownerId, view.isMine);
        }
    }
}
