// Stand-in for Photon PUN classic's Room (not the real library): the room kept by the local "server".
using ExitGames.Client.Photon;

public class Room : RoomInfo
{
    internal Room(string roomName, RoomOptions options, TypedLobby lobby, bool isOffline) : base(roomName)
    {
        options = options ?? new RoomOptions();
        IsOpen = options.IsOpen;
        IsVisible = options.IsVisible;
        MaxPlayers = options.MaxPlayers;
        PropertiesListedInLobby = options.CustomRoomPropertiesForLobby ?? new string[0];
        Lobby = lobby ?? TypedLobby.Default;
        IsOffline = isOffline;
        if (options.CustomRoomProperties != null)
            Merge(options.CustomRoomProperties);
    }

    public string[] PropertiesListedInLobby { get; private set; }

    internal TypedLobby Lobby { get; private set; }
    internal bool IsOffline { get; private set; }

    /// <summary>
    /// Expected values are checked here against the local copy and the changes apply at once, while
    /// PUN leaves the check to the server.
    /// </summary>
    public bool SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null || propertiesToSet.Count == 0)
            return false;

        if (expectedValues != null)
        {
            foreach (var expected in expectedValues)
            {
                if (!Equals(CustomPropertiesInternal[expected.Key], expected.Value))
                    return false;
            }
        }

        var changed = new Hashtable(propertiesToSet.Count);
        foreach (var pair in propertiesToSet)
            changed[pair.Key] = pair.Value;

        Merge(propertiesToSet);
        PhotonNetwork.SendMonoMessageNextFrame("OnPhotonCustomRoomPropertiesChanged", changed);
        return true;
    }

    /// <summary>
    /// Only the local list changes here, while PUN also sends it to the server.
    /// </summary>
    public void SetPropertiesListedInLobby(string[] propsListedInLobby)
    {
        PropertiesListedInLobby = propsListedInLobby ?? new string[0];
    }

    private void Merge(Hashtable properties)
    {
        foreach (var pair in properties)
        {
            if (pair.Value == null)
                CustomPropertiesInternal.Remove(pair.Key);
            else
                CustomPropertiesInternal[pair.Key] = pair.Value;
        }
    }
}
