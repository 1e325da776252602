/*
 * Holds one networked entity's locality flag, its id, model sync, RPC controller and player
 * properties. The id and each of the three components have a setter paired with a getter, while
 * IsLocal is read-only.
 */
namespace Network.Interfaces {
    public interface INetworkContainer {
        bool IsLocal { get; }
        int NetworkdId { get; }

        INetworkModelSync NetworkModelSync { get; }
        INetworkRPCController NetworkRpcController { get; }
        INetworkProperties NetworkPlayerProperties { get; }

        void SetNetworkId(int id);
        void SetNetworkModelSync(INetworkModelSync modelSync);
        void SetNetworkRpcController(INetworkRPCController networkRpcController);
        void SetNetworkPlayerProperties(INetworkProperties networkPlayerProperties);
    }
}
