// Stand-in for Photon PUN classic's PhotonTransformView (not the real library): a blank component, nothing is synchronised.
public class PhotonTransformView : Photon.MonoBehaviour
{
}
