/*
 * Returns its GameObject to the pool after a set time or on demand. InitDespawnByTime arms the
 * countdown and Update counts it down each frame. ForceDespawn disarms the countdown before
 * despawning, so the object is not despawned again on a later frame.
 */
using General.Pool;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Bullets.Implementations
{
    public class DespawnByTimeComponent : MonoBehaviour
    {
        private readonly PoolWrapper _poolWrapper = new PoolWrapper();

        private float _timeLeft;
        private bool _isActive;

        public virtual void InitDespawnByTime(float despawnTime)
        {
            // A time of zero or less despawns on the next Update.
            _timeLeft = despawnTime;
            _isActive = true;
        }

        public virtual void ForceDespawn()
        {
            _isActive = false;
            _poolWrapper.Despawn(gameObject);
        }

        private void Update()
        {
            if (!_isActive)
                return;

            _timeLeft -= Time.deltaTime;

            if (_timeLeft <= 0f)
                ForceDespawn();
        }
    }
}
