/*
 * Shared base for pooled projectiles. OnEnable caches the despawn timer and Rigidbody,
 * InitializationLogic stores owner, damage and weapon data, and InitializationView places and aims
 * the bullet, starts the despawn timer and calls the subclass's LaunchBullet. Subclasses decide in
 * OnCollisionEnter what to spawn, when to fire the collision callback and when to Despawn.
 * InitializationLogic clears Direction, so InitializationView must follow it before a launch.
 */
using System;
using UnityEngine;
using General.Pool;
using GameCore.Game.Common.Characters.Avatars.Views;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using UnityEngine.Networking;

namespace GameCore.Game.Common.Inventory.Bullets.Implementations
{
    public abstract class BulletTemplate : MonoBehaviour, IBullet
    {
        /// <summary>
        /// Seconds before the despawn component returns an unhit bullet.
        /// </summary>
        [SerializeField]
        protected float _despawnTime;
        /// <summary>
        /// Maximum camera distance at which impact effects are spawned.
        /// </summary>
        [SerializeField]
        protected float _spawnFxDistance;
        [SerializeField]
        protected GameObject _groundEffect;
        [SerializeField]
        protected GameObject _bloodEffect;

        protected bool _initialized = false;
        protected DespawnByTimeComponent _despawner;
        protected Rigidbody _rigidbody;
        protected Vector3 _startPosition;
        protected double _startTime;
        protected Action _onCollision;

        public int OwnerId { get; protected set; }
        public int Damage { get; protected set; }
        public WeaponData OwnerWeaponData { get; protected set; }
        public Vector3? Direction { get; set; }
        public Vector3 Dispersion { get; set; }
        public Vector3 Position { get { return transform.position; } }

        protected abstract void LaunchBullet();

        protected virtual void OnEnable()
        {
            // Looked up only when the cached reference is null, so a bullet reused from the pool
            // keeps its first lookups.
            if (_despawner == null)
            {
                _despawner = GetComponent<DespawnByTimeComponent>();
            }

            if (_rigidbody == null)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }
        }

        public void InitializationLogic(int ownerId, int damage, WeaponData weaponData) 
        {
            OwnerId = ownerId;
            Damage = damage;
            OwnerWeaponData = weaponData;
            Direction = null;
        }

        public void InitializationView(Vector3 position, Vector3 direction, double shotTime) 
        {
            Direction = direction;
            _initialized = true;
            // Needs _despawner, so the object must have been enabled once before this call.
            _despawner.InitDespawnByTime(_despawnTime);

            transform.position = position;
            transform.forward = direction;

            _startPosition = position;
            _startTime = shotTime;

            LaunchBullet();
        }

        protected abstract void OnCollisionEnter(Collision collision);

        public void SetOnCollisionCallback(Action onCollision) 
        {
            _onCollision = onCollision;
        }

        public virtual void Despawn() {
            _despawner.ForceDespawn();
            // Dropping the callback keeps a reused bullet from firing the previous shooter's
            // handler.
            _onCollision = null;
        }

        protected virtual bool ShowFx(Vector3 position) 
        {
            // True only within _spawnFxDistance of the main camera; e.g. a camera 30 units away
            // with a distance of 25 gives false and no effect.
            return Vector3.Distance(Camera.main.transform.position, position) <= _spawnFxDistance;
        }
    }
}
