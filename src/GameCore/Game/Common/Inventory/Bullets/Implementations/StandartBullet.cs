/*
 * Straight-line projectile that starts where a networked shot would be by now. Launch offsets it
 * along Direction by the time since the shot and keeps a constant speed. Non-Player hits spawn an
 * optional ground effect and despawn; Player-tagged hits only spawn an optional blood effect. The
 * collision callback runs after the effects and despawn.
 */
using UnityEngine;
using General.Pool.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Views;
using System.Linq;
using QuickPool;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;

namespace GameCore.Game.Common.Inventory.Bullets.Implementations
{
    public class StandartBullet : BulletTemplate
    {
        [SerializeField]
        private float _moveSpeed;

        protected override void LaunchBullet()
        {
            // Latency catch-up: speed 50 and PhotonNetwork.time 0.1 s past _startTime place the
            // bullet 5 units ahead of the shot position; Abs keeps the offset forward if the
            // clocks disagree.
            _rigidbody.position = _startPosition + (Direction.Value * _moveSpeed * Mathf.Abs(((float) (PhotonNetwork.time - _startTime))));
            _rigidbody.velocity = Direction.Value * _moveSpeed;
        }

        protected override void OnCollisionEnter(Collision collision)
        {

            if (!collision.gameObject.CompareTag("Player"))
            {
                ContactPoint contact = collision.contacts.FirstOrDefault();

                // The null check lets a prefab have no ground effect.
                if (ShowFx(contact.point) && _groundEffect != null) 
                {
                    PoolsManager.Spawn(_groundEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contact.normal));
                }

                Despawn();
            }
            else
            {
                 ContactPoint contact = collision.contacts.FirstOrDefault();
                if (ShowFx(contact.point) && _bloodEffect != null) 
                {
                    PoolsManager.Spawn(_bloodEffect.name, collision.contacts.FirstOrDefault().point, Quaternion.LookRotation(contact.normal));
                }
            }

            // Runs after Despawn, which has already cleared _onCollision on a non-Player hit.
            if (_onCollision != null)
                _onCollision();

            _onCollision = null;
        }
    }
}
