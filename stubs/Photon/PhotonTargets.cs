// Stand-in for Photon PUN classic's PhotonTargets (not the real library).
public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered,
    AllViaServer,
    AllBufferedViaServer
}
