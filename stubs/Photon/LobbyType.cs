// Stand-in for Photon PUN classic's LobbyType (not the real library).
public enum LobbyType : byte
{
    Default = 0,
    SqlLobby = 2,
    AsyncRandomLobby = 3
}
