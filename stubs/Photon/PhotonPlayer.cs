// Stand-in for Photon PUN classic's PhotonPlayer (not the real library).
using ExitGames.Client.Photon;

public class PhotonPlayer
{
    private readonly Hashtable _customProperties = new Hashtable();

    public PhotonPlayer(bool isLocal, int actorId, string nickName)
    {
        IsLocal = isLocal;
        ID = actorId;
        NickName = nickName ?? string.Empty;
    }

    public int ID { get; internal set; }
    public string NickName { get; set; }
    public bool IsLocal { get; private set; }

    /// <summary>
    /// Only the local player can be master client here, while PUN checks any player's ID.
    /// </summary>
    public bool IsMasterClient
    {
        get { return IsLocal && PhotonNetwork.isMasterClient; }
    }

    public Hashtable CustomProperties
    {
        get { return _customProperties; }
    }

    public string name
    {
        get { return NickName; }
        set { NickName = value; }
    }

    public bool isLocal
    {
        get { return IsLocal; }
    }

    public bool isMasterClient
    {
        get { return IsMasterClient; }
    }

    public Hashtable customProperties
    {
        get { return _customProperties; }
    }

    /// <summary>
    /// Expected values are checked here against the local copy, while PUN leaves that check to the
    /// server.
    /// </summary>
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null || propertiesToSet.Count == 0)
            return;

        if (expectedValues != null)
        {
            foreach (var expected in expectedValues)
            {
                if (!Equals(_customProperties[expected.Key], expected.Value))
                    return;
            }
        }

        var changed = new Hashtable(propertiesToSet.Count);
        foreach (var pair in propertiesToSet)
        {
            changed[pair.Key] = pair.Value;
            if (pair.Value == null)
                _customProperties.Remove(pair.Key);
            else
                _customProperties[pair.Key] = pair.Value;
        }

        if (PhotonNetwork.inRoom)
            PhotonNetwork.SendMonoMessageNextFrame("OnPhotonPlayerPropertiesChanged", this, changed);
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'", ID, NickName);
    }
}
