// Stand-in for Photon PUN classic's TypedLobby (not the real library).
public class TypedLobby
{
    public static readonly TypedLobby Default = new TypedLobby();

    public string Name;
    public LobbyType Type;

    public TypedLobby()
    {
        Name = string.Empty;
        Type = LobbyType.Default;
    }

    public TypedLobby(string name, LobbyType type)
    {
        Name = name ?? string.Empty;
        Type = type;
    }

    public bool IsDefault
    {
        get { return Type == LobbyType.Default && string.IsNullOrEmpty(Name); }
    }

    internal bool SameAs(TypedLobby other)
    {
        other = other ?? Default;
        return Type == other.Type && (Name ?? string.Empty) == (other.Name ?? string.Empty);
    }

    public override string ToString()
    {
        return string.Format("lobby '{0}'[{1}]", Name, Type);
    }
}
