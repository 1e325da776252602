/*
 * Mirrors barrel explosions between players. After Initialize, every barrel in the storage,
 * present or added later, sends its explosion to the other players. An incoming explosion event
 * makes the local barrel at the sent position explode with the same bullet owner. Dispose removes
 * the storage and network handlers.
 */
using System.Collections.Generic;
using GameCore.Enums;
using GameCore.Game.Common.Barrels.Enums;
using GameCore.Game.Common.Barrels.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Barrels.Implementations
{
    public class BarrelsSyncManager : IBarrelsSyncManager
    {
        private readonly IBarrelsStorage _barrelsStorage;
        private readonly INetworkEventSystem _networkEventSystem;

        public BarrelsSyncManager(IBarrelsStorage barrelsStorage, INetworkEventSystem networkEventSystem)
        {
            _barrelsStorage = barrelsStorage;
            _networkEventSystem = networkEventSystem;
        }

        public void Initialize()
        {
            // Barrels stored before Initialize are hooked here; later ones arrive through
            // OnAddBarrel.
            foreach (var barrel in _barrelsStorage.GetBarrels())
                OnAddBarrel(barrel);

            _barrelsStorage.OnAddBarrel += OnAddBarrel;
            _networkEventSystem.OnReciveDictionaryEvent += OnReciveDictionaryEvent;
        }

        public void SendEventExplosion(IBarrel barrel, int bulletOwnerId)
        {
            var content = new Dictionary<byte, object>
            {
                [(byte)EBarrelsSyncKeys.Position] = barrel.Position,
                [(byte)EBarrelsSyncKeys.BulletOwnerId] = bulletOwnerId
            };
            // Sent to the others only, since this player's barrel has already exploded.
            _networkEventSystem.RaiseEvent(ENetworkEvents.BarrelExplosion, content, ETargetGroup.Others);
        }

        public void Dispose()
        {
            _barrelsStorage.OnAddBarrel -= OnAddBarrel;
            _networkEventSystem.OnReciveDictionaryEvent -= OnReciveDictionaryEvent;
        }

        private void OnAddBarrel(IBarrel barrel)
        {
            barrel.OnExplosion += SendEventExplosion;
        }

        private void OnReciveDictionaryEvent(byte eventId, IDictionary<byte, object> content, int senderId)
        {
            if (eventId != ENetworkEvents.BarrelExplosion)
                return;

            // Both keys must be present with these types, or the lookup or cast throws; a position
            // with no barrel within 0.1 units does nothing.
            var position = (Vector3)content[(byte)EBarrelsSyncKeys.Position];
            var bulletOwnerId = (int)content[(byte)EBarrelsSyncKeys.BulletOwnerId];
            _barrelsStorage.GetBarrelByPosition(position)?.Explode(bulletOwnerId);
        }
    }
}
