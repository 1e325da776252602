/*
 * Connects a HitCollider on the same object to the hitting logic through an IBinder keyed by
 * EHittingLogicUnit. BinderInitialize registers handlers for the logic's requests: free-place
 * lookup, collider toggle and id. Awake turns the collider's callbacks into binder events for
 * hits, drop-item areas, ground contact and the death area. Those callbacks use _binder, so
 * BinderInitialize must run before the collider reports anything.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Data;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class HittingControllerView : MonoBehaviour, IView<EHittingLogicUnit>
    {
        /// <summary>
        /// Kept below RaycastDistance, so each probe covers the chosen spot and a margin beyond it.
        /// </summary>
        private const float FreePlaceOffsetFromPlayer = 2;
        private const float RaycastDistance = 2.5f;

        public int Id { get; private set; }

        private IBinder<EHittingLogicUnit> _binder;
        private HitCollider _hitCollider;

        public void BinderInitialize(IBinder<EHittingLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerObject(EHittingLogicUnit.GetFreePlaceAround, GetFreePlaceAround);
            _binder.AddListenerObject(EHittingLogicUnit.SetHitColliderState, SetHitColliderState);
            _binder.AddListenerObject(EHittingLogicUnit.SetId, SetId);
         }

        private void Awake()
        {
            _hitCollider = GetComponent<HitCollider>();
            // The bullet action is sent before the Hit event, so the logic already holds it when
            // handling the hit; every collider hit counts as weapon damage.
            _hitCollider.SetCollisionAction((ownerId, damage, weaponData, hitType, action) =>
            {
                _binder.InvokeEvent(EHittingLogicUnit.SetBulletAction, action);
                _binder.InvokeEvent(EHittingLogicUnit.Hit, new HitInfo
                {
                    Damage = damage,
                    HitType = hitType,
                    DamageType = EDamageType.Weapon,
                    OwnerId = ownerId,
                    WeaponData = weaponData
                });
            });
            _hitCollider.SetOnDropItemAreaAction((item, inArea) =>
            {
                if (inArea)
                {
                    _binder.InvokeEvent(EHittingLogicUnit.OnEnterDropItemArea, item);
                    return;
                }
                
                _binder.InvokeEvent(EHittingLogicUnit.OnLeaveDropItemArea, item);
            });
            _hitCollider.SetOnTouchGroundAction(() => {_binder.InvokeEvent(EHittingLogicUnit.OnTouchGroundFromView);});
            // True means the avatar entered the death area, false that it left.
            _hitCollider.SetOnLeaveDeathArea(inArea => { _binder.InvokeEvent(inArea ? EHittingLogicUnit.OnEnterDeathArea : EHittingLogicUnit.OnLeaveDeathArea); });
        }

        /// <summary>
        /// Unboxing needs a boxed int; any other value throws InvalidCastException.
        /// </summary>
        private void SetId(object someObject)
        {
            Id = (int) someObject;
        }

        /// <summary>
        /// Probes forward, left, right, then back from one unit above the avatar, and replies with
        /// the first clear direction placed 2 units out at the avatar's height. For example,
        /// forward blocked and left clear gives position - right * 2; all four blocked gives the
        /// current position.
        /// </summary>
        private void GetFreePlaceAround(object someobject)
        {
            var directorys = new[]
            {
                transform.forward,
                -transform.right,
                transform.right,
                -transform.forward
            };

            foreach (var t in directorys)
            {
                var up = transform.up;
                if (!Physics.Raycast(transform.position + up, t, RaycastDistance))
                {
                     Vector3 pos = transform.position + t * FreePlaceOffsetFromPlayer;
                     _binder.InvokeEvent(EHittingLogicUnit.SetFreePlaceFromView, pos);
                    return;
                }
            }

            _binder.InvokeEvent(EHittingLogicUnit.SetFreePlaceFromView, transform.position);
        } 
        
        private void SetHitColliderState(object someObject)
        {
            var state = (bool) someObject;
                _hitCollider.SetCollisionState(state);
        }
        
        public void OnDestroy()
        {
            // The null check covers an object destroyed before BinderInitialize ran.
            _binder?.Dispose();
        }
    }
}
