/*
 * Receives an avatar's physical contacts and turns them into callbacks that the owner registers
 * through the Set methods. A bullet striking one of the configured hit colliders reports its
 * owner, its damage scaled by that collider's modifier, the weapon, the hit type and the bullet's
 * despawn action. Any other collision, apart from players and objects tagged NotAGround, counts as
 * touching ground. Trigger enters and exits track nearby drop items and report entering or leaving
 * a death area. Hit reports damage directly, with the normal hit type and no bullet action.
 */
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.DropItems.Items.Views;
using System;
using System.Collections.Generic;
using UnityEngine;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    /// <summary>
    /// Per-collider hit settings: which child collider is meant, the hit type it reports and a
    /// multiplier applied to bullet damage.
    /// </summary>
    [Serializable]
    public class HitColliderInfo
    {
        public Collider Collider;
        public EHitType HitType;
        public float DamageModidier = 1f;
    }

    /// <summary>
    ///     Получатель урона. Отслеживает столкновения дочерних коллайдеров.
    /// </summary>
    public class HitCollider : MonoBehaviour
    {
        [SerializeField] private HitColliderInfo[] _hitColliderInfos;

        private CollisionAction _collisionAction;
        private OnDropItemAreaAction _dropItemAction;
        private OnExitFromDeathArea _exitOnDeathArea;
        private Action _touchGroundAction;
        private IList<DropItemView> _dropItemsViews;
        private Collider _triggerCollider;

        private void Awake()
        {
            var sphereCollider = GetComponent<SphereCollider>();
            // Only a SphereCollider on this object that is a trigger is switched along with the
            // hit colliders by SetCollisionState.
            if (sphereCollider != null && sphereCollider.isTrigger)
            {
                _triggerCollider = sphereCollider;
            }

            _dropItemsViews = new List<DropItemView>();
        }

        public void SetCollisionState(bool state)
        {
            if(_triggerCollider != null)
            {
                _triggerCollider.enabled = state;
            }

            foreach (var hitColliderInfo in _hitColliderInfos)
            {
                hitColliderInfo.Collider.enabled = state;
            }
        }        

        public void SetCollisionAction(CollisionAction collisionAction) => _collisionAction = collisionAction;

        public void SetOnDropItemAreaAction(OnDropItemAreaAction dropItemAction) => _dropItemAction = dropItemAction;

        public void SetOnLeaveDeathArea(OnExitFromDeathArea onExitFromDeathArea) => _exitOnDeathArea = onExitFromDeathArea;

        public void SetOnTouchGroundAction(Action touchGroundAction) => _touchGroundAction = touchGroundAction;

        public void Hit(int ownerId, WeaponData weaponData, int damage) => _collisionAction?.Invoke(ownerId, damage, weaponData, EHitType.Normal, null);        

        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.CompareTag("Bullet"))
            {
                foreach (var hitColliderInfo in _hitColliderInfos)
                {
                    // Only the first contact decides which collider was struck, and the loop stops
                    // at the first match, so a bullet hits at most one entry.
                    if (collision.contacts[0].thisCollider == hitColliderInfo.Collider)
                    {
                        if((collision.gameObject.GetComponent(typeof(IBullet)) is IBullet bullet))
                        {
                            // Scaled damage is truncated toward zero; for example, 25 × 1.5 = 37.5
                            // becomes 37.
                            _collisionAction?.Invoke(bullet.OwnerId, (int)(bullet.Damage * hitColliderInfo.DamageModidier), bullet.OwnerWeaponData, hitColliderInfo.HitType, bullet.Despawn);
                        }                        

                        break;
                    }
                }
            }
            else if (!collision.gameObject.CompareTag("Player") && !collision.gameObject.CompareTag("NotAGround"))
            {
                // Any collider other than a bullet, a player or a NotAGround object counts as
                // ground, including walls.
                _touchGroundAction?.Invoke();
            }
        }

        private void OnTriggerEnter(Collider other)
        {         
            if (other.gameObject.CompareTag("DropItem"))
            {
                var dropItemView = other.gameObject.GetComponent<DropItemView>();
                if (dropItemView != null)
                {
                    // Entering is reported every time, but an item is listed and subscribed to
                    // OnItemDestroy only once.
                    _dropItemAction?.Invoke(dropItemView.DropItem, true);

                    if (!_dropItemsViews.Contains(dropItemView))
                    {
                        _dropItemsViews.Add(dropItemView);
                        dropItemView.DropItem.OnItemDestroy += () => DropItemOnDestroy(dropItemView);
                    }
                }
            }

            if (other.gameObject.CompareTag("DeathArea"))
            {
                // True on entering and false on leaving; this callback is invoked without a null
                // check, so SetOnLeaveDeathArea must be called before any trigger fires.
                _exitOnDeathArea.Invoke(true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.gameObject.CompareTag("DropItem"))
            {
                var dropItemView = other.gameObject.GetComponent<DropItemView>();
                if (dropItemView != null)
                {
                    _dropItemAction?.Invoke(dropItemView.DropItem, false);
                    if (_dropItemsViews.Contains(dropItemView))
                    {
                        _dropItemsViews.Remove(dropItemView);
                    }
                }
            }

            if (other.gameObject.CompareTag("DeathArea"))
            {
                _exitOnDeathArea.Invoke(false);
            }
        }

        /// <summary>
        /// The membership check makes destruction report an exit only for items still in range, and
        /// only once, since the item is then removed.
        /// </summary>
        private void DropItemOnDestroy(DropItemView dropItemView)
        {
            if (_dropItemsViews.Contains(dropItemView))
            {
                _dropItemAction?.Invoke(dropItemView.DropItem, false);
                _dropItemsViews.Remove(dropItemView);
            }
        }

        /// <summary>
        /// Callbacks supplied by the owner; bulletAction is the bullet's despawn for bullet hits
        /// and null for direct Hit calls.
        /// </summary>
        public delegate void CollisionAction(int ownerId, int damage, WeaponData weaponData, EHitType hitType, Action bulletAction);
        public delegate void OnDropItemAreaAction(IDropItem dropItem, bool inArea);
        public delegate void OnExitFromDeathArea(bool inArea);
    }
}
