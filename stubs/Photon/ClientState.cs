// Stand-in for Photon's ClientState (not the real library); it sits in Photon.Realtime, which the maker's bootstrapper imports.
namespace Photon.Realtime
{
    public enum ClientState
    {
        PeerCreated,
        ConnectedToNameServer,
        ConnectedToMaster,
        JoinedLobby,
        Joined,
        Disconnected
    }
}
