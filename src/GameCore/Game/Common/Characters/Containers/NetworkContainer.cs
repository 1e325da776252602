/*
 * Holds a character's networking parts: the fixed local flag, the network id, model sync, RPC
 * controller and player properties. Apart from the local flag, each value stays at its default (0
 * or null) until PlayerNetworkContainerBuilder sets it.
 */
using Network.Interfaces;

namespace GameCore.Game.Common.Characters.Containers
{
    public class NetworkContainer : INetworkContainer
    {
        /// <summary>
        /// Locality is fixed here and can't change later.
        /// </summary>
        public NetworkContainer(bool isLocal)
        {
            IsLocal = isLocal;
        }
        
        public bool IsLocal { get; }
        public int NetworkdId { get; private set; }
        public INetworkModelSync NetworkModelSync { get; private set; }
        public INetworkRPCController NetworkRpcController { get; private set; }
        public INetworkProperties NetworkPlayerProperties { get; private set; }

        public void SetNetworkId(int id)
        {
            this.NetworkdId = id;
        }

        public void SetNetworkModelSync(INetworkModelSync modelSync)
        {
            this.NetworkModelSync = modelSync;
        }

        public void SetNetworkRpcController(INetworkRPCController networkRpcController)
        {
            this.NetworkRpcController = networkRpcController;
        }

        public void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties)
        {
            NetworkPlayerProperties = networkPlayerProperties;
        }
    }
}
