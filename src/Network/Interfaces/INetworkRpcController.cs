/*
 * Invokes a named RPC on All or Others with any number of object arguments.
 */
using Network.Interfaces;

namespace Network.Interfaces {
    public enum ERPCTargets {
        All,
        Others
    }

    public interface INetworkRPCController {
        void RPC(string rpcName, ERPCTargets targets, params object[] parameters);
    }
}
