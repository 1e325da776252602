// Stand-in for Photon PUN classic's DisconnectCause (not the real library).
public enum DisconnectCause
{
    ExceptionOnConnect,
    InvalidRegion,
    DisconnectByClientTimeout,
    DisconnectByServerTimeout
}
