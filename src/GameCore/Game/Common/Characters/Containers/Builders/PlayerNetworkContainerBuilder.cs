/*
 * Wires a player's view object into Photon networking. It takes the existing PhotonView, adds
 * model sync, RPC and player-property components, and registers the model sync as an observed
 * component. It then stores all of them in the player's NetworkContainer. Model sync gets one
 * handler per synced field, each pairing a getter for sending with a setter for applying received
 * values. The position handler extrapolates from the sender's timestamp.
 */
using GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using General.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.Views;
using Network.Interfaces;
using Network.PhotonCloud;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Containers.Builders
{
    public class PlayerNetworkContainerBuilder : IPlayerNetworkContainerBuilder
    {
        public void BuildNetworkWithPlayer(IPlayer player, GameObject playerView)
        {
            // The view must already carry a PhotonView; the other three components are added here.
            var photonView = playerView.GetComponent<PhotonView>();
            var photonModelSync = playerView.AddComponent<PhotonModelSync>();
            var networkRpcController = playerView.AddComponent<PhotonRPCController>();
            var photonPlayerProperties = playerView.AddComponent<PhotonPlayerProperties>();

            // Observing the model sync makes Photon include it in the view's serialization.
            photonView.ObservedComponents.Add(photonModelSync);

            if (player.IsLocal)
            {
                // Only the local player wipes its properties, so values left from an earlier
                // session are not published again.
                photonPlayerProperties.ClearProperties();
            }
            
            BuildNetworkModelSyncPlayer(photonModelSync, player);
            // The network id is the PhotonView owner id.
            player.NetworkContainer.SetNetworkId(photonView.ownerId);
            player.NetworkContainer.SetNetworkRpcController(networkRpcController);
            player.NetworkContainer.SetNetworkModelSync(photonModelSync);
            player.NetworkContainer.SetNetworkPlayerProperties(photonPlayerProperties);
            // Set last, once the network container is fully filled.
            networkRpcController.SetPlayer(player);
        }

        private void BuildNetworkModelSyncPlayer(INetworkModelSync networkModelSync, IPlayer player)
        {
            networkModelSync.AddHandler(
                new SyncHandler(() => player.Model.Hp, (hp, timestamp) =>
                {
                    player.Model.SetHp((int)hp);
                }));
            
            networkModelSync.AddHandler(
                new SyncHandler(() => player.Model.Velocity, (vector, _) =>
                {
                    player.Model.SetVelocity((Vector3)vector);
                }));

            networkModelSync.AddHandler(
                new SyncHandler(() => player.Model.MoveDirection, (vector, _) =>
                {
                    player.Model.SetMoveDirection((Vector2)vector);
                }));
            
            networkModelSync.AddHandler(
                new SyncHandler(() => player.Position, (vector, timestamp) =>
                {
                    // Age of the received sample in seconds, taken as an absolute value so clock
                    // skew can't make it negative.
                    var delta = Mathf.Abs((float)(PhotonNetwork.time - timestamp));
                    
                    // Projects the sample forward by twice the current velocity, capped at
                    // magnitude 5, times the age; for example velocity (3,0,0) gives (6,0,0),
                    // clamped to (5,0,0), and a 0.1 s delay moves the position 0.5 along x.
                    var pos = (Vector3)vector + Vector3.ClampMagnitude(player.Model.Velocity * 2f, 5f) * delta;
                    player.Model.SetPosition(pos, true);
                }));
            
            networkModelSync.AddHandler(
                new SyncHandler(() => player.Model.LookPoint, (lookPoint, _) =>
                {
                    player.Model.SetLookPoint((Vector3)lookPoint);
                }));
        }
    }
}
