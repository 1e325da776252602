// Stand-in for Photon PUN classic's PhotonHandler (not the real library): delivers the local "server" answers once a frame.
internal class PhotonHandler : UnityEngine.MonoBehaviour
{
    private void Update()
    {
        PhotonNetwork.DispatchIncoming();
    }
}
