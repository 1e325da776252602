// Stand-in for Photon PUN classic's RoomOptions (not the real library).
using ExitGames.Client.Photon;

public class RoomOptions
{
    public bool IsVisible = true;
    public bool IsOpen = true;
    public byte MaxPlayers;
    public Hashtable CustomRoomProperties;
    public string[] CustomRoomPropertiesForLobby = new string[0];
}
