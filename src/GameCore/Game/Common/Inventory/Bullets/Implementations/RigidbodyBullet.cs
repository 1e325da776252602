/*
 * Physics-driven projectile with splash damage. Launch sets the Rigidbody velocity once and leaves
 * flight to physics. A hit on anything not tagged Player spawns a ground effect, damages every
 * Player-tagged object with a HitCollider inside SplashDamageRadius with linear falloff, and
 * despawns. A Player-tagged hit only spawns a blood effect and leaves the bullet flying.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Avatars.Views;
using UnityEngine;
using General.Pool;
using QuickPool;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using System.Linq;

namespace GameCore.Game.Common.Inventory.Bullets.Implementations
{
    public class RigidbodyBullet : BulletTemplate {

        [SerializeField]
        private float SplashDamageRadius;
        [SerializeField]
        private float _startVelocityForce;

        

        protected override void LaunchBullet() {
            // Direction.Value throws if Direction is null, so InitializationView must have set it.
            _rigidbody.velocity = Direction.Value * _startVelocityForce;
        }


        protected override void OnCollisionEnter(Collision collision) {
            
            
            // Fires before any damage or despawn, once per set callback since it is cleared at the
            // end.
            if (_onCollision != null) _onCollision();

            if (!collision.gameObject.CompareTag("Player")) {
                ContactPoint contact = collision.contacts.FirstOrDefault();

                if (ShowFx(contact.point))
                {
                    PoolsManager.Spawn(_groundEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contact.normal));
                }


                Collider[] cols = Physics.OverlapSphere(transform.position, SplashDamageRadius);

                // Tracks hit GameObjects so one object with several colliders in the sphere is
                // damaged only once.
                List<GameObject> colliders = new List<GameObject>();

                foreach (var col in cols) {
                    if (col.gameObject.CompareTag("Player") && !colliders.Contains(col.gameObject)) {
                        HitCollider target = col.GetComponent<HitCollider>();
                        if (target != null) {
                            colliders.Add(col.gameObject);

                            // Measured to the target's transform, not to the collider surface.
                            float dist = Vector3.Distance(transform.position, target.transform.position);

                            // Linear falloff: Damage 100, radius 5 and a target 2 units away give
                            // 100 * (1 - 0.4) = 60; farther than the radius the result is negative
                            // and clamped to 0.
                            float damage = Damage * (1 - (dist / SplashDamageRadius));

                            if (damage < 0) damage = 0;

                            // The int cast truncates, so 59.9 becomes 59.
                            target.Hit(OwnerId, OwnerWeaponData, (int) damage);
                        }
                    }
                }


                Despawn();
            }
            else {
                ContactPoint contact = collision.contacts.FirstOrDefault();
                if (ShowFx(contact.point))
                {
                    PoolsManager.Spawn(_bloodEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contact.normal));
                }
            }

            _onCollision = null;
        }
    }
}
