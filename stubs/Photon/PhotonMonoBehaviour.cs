// Stand-in for Photon PUN classic's Photon.MonoBehaviour (not the real library).
namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        private PhotonView _photonViewCache;

        public PhotonView photonView
        {
            get
            {
                if (_photonViewCache == null)
                    _photonViewCache = PhotonView.Get(this);
                return _photonViewCache;
            }
        }
    }
}
