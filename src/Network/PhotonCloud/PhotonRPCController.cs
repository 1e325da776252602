/*
 * Sends named RPCs through this object's photonView and receives four PunRPC handlers that replay
 * player actions on the assigned IPlayer. Each handler returns early when no player is set or the
 * player is local, so an RPC sent to All does not re-run on the client that owns the player.
 */
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using Network.Interfaces;
using UnityEngine;

namespace Network.PhotonCloud
{
    public class PhotonRPCController : Photon.MonoBehaviour, INetworkRPCController
    {
        private IPlayer _player;

        public void SetPlayer(IPlayer player)
        {
            _player = player;
        }

        public void RPC(string rpcName, ERPCTargets targets, params object[] parameters)
        {
            // Any ERPCTargets value other than All becomes Others.
            var photonTargets = targets == ERPCTargets.All ? PhotonTargets.All : PhotonTargets.Others;
            photonView.RPC(rpcName, photonTargets, parameters);
        }

        [PunRPC]
        private void OnPlayerSpawn(bool isAirdropSpawn, bool invulnerability)
        {
            if (_player == null || _player.IsLocal)
                return;

            _player.Spawn();

            if (invulnerability)
                _player.StartInvulnerability();
        }

        [PunRPC]
        private void OnPlayerDie(int weaponType, int hitType, int damageType, int damageOwnerId, int weaponId, int[] assists)
        {
            if (_player == null || _player.IsLocal)
                return;

            // The int arguments are cast back to enums, and a null assists array becomes an empty
            // one. The die event is raised before Die runs.
            _player.Model.RaiseDieEvent((EHitType)hitType, (EWeaponType)weaponType, (EDamageType)damageType,
                                        damageOwnerId, weaponId, assists ?? new int[0]);
            _player.Die();
        }

        [PunRPC]
        private void OnPlayerReload()
        {
            if (_player == null || _player.IsLocal)
                return;

            // A missing current weapon or animator skips the reload without an error.
            _player.WeaponsContainer.CurrentWeapon?.WeaponAnimatorController?.Reload();
        }

        [PunRPC]
        private void OnWeaponShot(Vector3 position, Vector3 direction, double shotTime)
        {
            if (_player == null || _player.IsLocal)
                return;

            _player.WeaponsContainer.CurrentWeapon?.NetworkShot(position, direction, shotTime);
        }
    }
}
