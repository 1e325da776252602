/*
 * Network bootstrapper contract with a single Bind call.
 */
namespace Network.Interfaces {
    public interface INetworkBootstrapper {
        void Bind();
    }
}
