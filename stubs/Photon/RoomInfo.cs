// Stand-in for Photon PUN classic's RoomInfo (not the real library).
using ExitGames.Client.Photon;

public class RoomInfo
{
    protected readonly Hashtable CustomPropertiesInternal = new Hashtable();

    public RoomInfo(string roomName)
    {
        Name = roomName;
        IsOpen = true;
        IsVisible = true;
    }

    public string Name { get; protected set; }
    public int PlayerCount { get; internal set; }
    public byte MaxPlayers { get; set; }
    /// <summary>
    /// These setters change only the local value, while PUN's Room setters also send open, visible
    /// and player-limit changes to the server.
    /// </summary>
    public bool IsOpen { get; set; }
    public bool IsVisible { get; set; }
    public bool removedFromList { get; internal set; }

    public Hashtable CustomProperties
    {
        get { return CustomPropertiesInternal; }
    }

    public string name
    {
        get { return Name; }
    }

    public int playerCount
    {
        get { return PlayerCount; }
    }

    public byte maxPlayers
    {
        get { return MaxPlayers; }
        set { MaxPlayers = value; }
    }

    public bool open
    {
        get { return IsOpen; }
        set { IsOpen = value; }
    }

    public bool visible
    {
        get { return IsVisible; }
        set { IsVisible = value; }
    }

    public Hashtable customProperties
    {
        get { return CustomPropertiesInternal; }
    }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1}/{2} open: {3} visible: {4}", Name, PlayerCount, MaxPlayers, IsOpen, IsVisible);
    }
}
