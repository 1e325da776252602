// Stand-in for Photon PUN classic's Region (not the real library).
public class Region
{
    public CloudRegionCode Code;
    public string HostAndPort;
    public int Ping;

    public override string ToString()
    {
        return string.Format("'{0}' \t{1}ms \t{2}", Code, Ping, HostAndPort);
    }
}
