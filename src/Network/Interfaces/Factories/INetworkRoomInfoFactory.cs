/*
 * Converts a backend-specific room type into the shared INetworkRoomInfo shape.
 */
using Network.Interfaces.Data;

namespace Network.Interfaces.Factories
{
    public interface INetworkRoomInfoFactory<in TRoom>
    {
        INetworkRoomInfo Create(TRoom room);
    }
}
