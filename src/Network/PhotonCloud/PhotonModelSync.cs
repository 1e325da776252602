/*
 * Keeps a list of non-null SyncHandler instances with no duplicates; nothing here reads their
 * getters or setters. Dispose empties the list.
 */
using System.Collections.Generic;
using Network.Interfaces;
using Photon;

namespace Network.PhotonCloud
{
    public class PhotonModelSync : MonoBehaviour, INetworkModelSync
    {
        private readonly List<SyncHandler> _handlers = new List<SyncHandler>();

        public void AddHandler(SyncHandler handler)
        {
            if (handler != null && !_handlers.Contains(handler))
                _handlers.Add(handler);
        }

        public void RemoveHanlder(SyncHandler handler)
        {
            _handlers.Remove(handler);
        }

        public void Dispose()
        {
            _handlers.Clear();
        }
    }
}
