// Stand-in for Photon PUN classic's Photon.PunBehaviour (not the real library): the callbacks PhotonNetwork sends to every object.
using ExitGames.Client.Photon;

namespace Photon
{
    public class PunBehaviour : MonoBehaviour
    {
        public virtual void OnConnectedToPhoton()
        {
        }

        public virtual void OnConnectedToMaster()
        {
        }

        public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
        {
        }

        public virtual void OnConnectionFail(DisconnectCause cause)
        {
        }

        public virtual void OnDisconnectedFromPhoton()
        {
        }

        public virtual void OnJoinedLobby()
        {
        }

        public virtual void OnCreatedRoom()
        {
        }

        public virtual void OnJoinedRoom()
        {
        }

        public virtual void OnLeftRoom()
        {
        }

        public virtual void OnPhotonCreateRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnPhotonJoinRoomFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnPhotonRandomJoinFailed(object[] codeAndMsg)
        {
        }

        public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
        {
        }

        public virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
        {
        }

        public virtual void OnMasterClientSwitched(PhotonPlayer newMasterClient)
        {
        }

        public virtual void OnPhotonCustomRoomPropertiesChanged(Hashtable propertiesThatChanged)
        {
        }

        public virtual void OnPhotonPlayerPropertiesChanged(object[] playerAndUpdatedProps)
        {
        }
    }
}
