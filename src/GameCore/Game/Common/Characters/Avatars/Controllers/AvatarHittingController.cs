/*
 * Handles damage, pickup and ground-contact reports for one character, fed by view events arriving
 * through a binder keyed by EHittingLogicUnit. Damage from hits is applied to the character model
 * only while taking damage is enabled and no invulnerability time remains. While the character is
 * outside the death area, the per-frame update adds up damage over time and takes it one point at
 * a time. Drop items entered by the view are tracked in a list that pickup, leaving and dying
 * shrink. Spawn and death toggle the view's hit collider.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Data;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Engine.Extensions.Unity.Interfaces;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarHittingController : IAvatarHittingController, ILogic<EHittingLogicUnit>, IUpdatable, IDisposable
    {
        public event Action<int> OnHit;
        public event Action OnTouchGround;
        public event Action<bool> OnDropItemsArea;

        private readonly IList<IDropItem> _dropItemsInArea;
        public IEnumerable<IDropItem> DropItemsInArea => _dropItemsInArea;
        public int DropItemsInAreaCount => _dropItemsInArea.Count;

        private readonly ICharacter _character;
        private bool _activeTakeDamage;
        /// <summary>
        /// Starts true, so no death-area damage accrues until the view reports OnLeaveDeathArea.
        /// </summary>
        private bool _inDeathArea = true;
        private float _deathAreaTakeDamage;
        /// <summary>
        /// Fractional damage carried between frames until it reaches a whole point.
        /// </summary>
        private float _deathAreaCountDamage;
        private float _invulnerabilityTime;
        private Action _bulletAction;
        private Vector3 _freePlaceAround;
        /// <summary>
        /// Any remaining positive time counts; CustomUpdate counts it down.
        /// </summary>
        public bool IsInvulnerability => _invulnerabilityTime > 0;

        private IBinder<EHittingLogicUnit> _binder;

        public AvatarHittingController(ICharacter character)
        {
            _character = character;
            _dropItemsInArea = new List<IDropItem>();
            _character.OnSpawn += OnCharacterSpawn;
            _character.OnDie += OnCharacterDie;
        }

        public void BinderInitialize(IBinder<EHittingLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EHittingLogicUnit.Hit, Hit);
            _binder.AddListenerObject(EHittingLogicUnit.SetBulletAction, SetBulletAction);
            _binder.AddListenerObject(EHittingLogicUnit.OnEnterDropItemArea, OnEnterDropItemArea);
            _binder.AddListenerObject(EHittingLogicUnit.OnLeaveDropItemArea, OnLeaveDropItemArea);
            _binder.AddListenerObject(EHittingLogicUnit.OnTouchGroundFromView, OnTouchGroundFromView);
            _binder.AddListenerVector3(EHittingLogicUnit.SetFreePlaceFromView, SetFreePlaceFromView);
            _binder.AddListenerObject(EHittingLogicUnit.OnEnterDeathArea, _ => { _inDeathArea = true; });
            _binder.AddListenerObject(EHittingLogicUnit.OnLeaveDeathArea, _ => { _inDeathArea = false; });
        }

        public void Initialize()
        {
            // Needs BinderInitialize first, since it raises an event on the binder.
            _binder.InvokeEvent(EHittingLogicUnit.SetId, _character.Id);
        }

        public void SetActiveTakeDamage(bool active)
        {
            _activeTakeDamage = active;
        }

        public void SetDeathAreaDamage(float damage)
        {
            _deathAreaTakeDamage = damage;
        }

        public void SetInvulnerability(float invulnerabilityTime)
        {
            _invulnerabilityTime = invulnerabilityTime;
        }

        /// <summary>
        /// Unlike Hit, there is no owner check, the hit's own DamageType is used, and OnHit fires
        /// even when the damage is blocked.
        /// </summary>
        public void MeleeHit(HitInfo hitInfo)
        {
            if (_activeTakeDamage && !IsInvulnerability)
            {
                _character.Model.TakeDamage(hitInfo.Damage, hitInfo.HitType, hitInfo.DamageType, hitInfo.WeaponData.WeaponType, hitInfo.WeaponData.Id, hitInfo.OwnerId);
            }

            OnHit?.Invoke(hitInfo.OwnerId);
        }

        public void TakeItem(IInventoryItemData itemData)
        {
            // Iterates a copy because emptied items are removed inside the loop; each removal
            // reports OnDropItemsArea(false).
            foreach (var item in _dropItemsInArea.ToList())
            {
                item.Take(_character, itemData);

                if (item.Count == 0)
                {
                    item?.Destroy();
                    _dropItemsInArea.Remove(item);
                    OnDropItemsArea?.Invoke(false);
                }
            }
        }

        public Vector3 GetFreePlaceAround()
        {
            // The returned value is whatever SetFreePlaceFromView stored by the time InvokeEvent
            // returns, otherwise the previous value.
            _binder.InvokeEvent(EHittingLogicUnit.GetFreePlaceAround, null);
            return _freePlaceAround;
        }

        private void SetFreePlaceFromView(Vector3 position)
        {
            _freePlaceAround = position;
        }

        private void Hit(object someObject)
        {
            var hitInfo = (HitInfo)someObject;
            // Hits from the character itself are ignored completely: no event, no damage, no
            // bullet action.
            if (hitInfo.OwnerId != _character.Id)
            {
                OnHit?.Invoke(hitInfo.OwnerId);
                if (_activeTakeDamage && !IsInvulnerability)
                {
                    _character.Model.TakeDamage(hitInfo.Damage, hitInfo.HitType, EDamageType.Weapon, hitInfo.WeaponData.WeaponType, hitInfo.WeaponData.Id, hitInfo.OwnerId);
                }

                // Runs for every hit from another owner, even when damage was not applied.
                _bulletAction?.Invoke();
            }
        }

        private void SetBulletAction(object someObject)
        {
            _bulletAction = (Action)someObject;
        }

        private void OnEnterDropItemArea(object someObject)
        {
            var dropItem = (IDropItem)someObject;
            // Duplicate entries are ignored, so enter and leave events only fire on a real change.
            if (!_dropItemsInArea.Contains(dropItem))
            {
                _dropItemsInArea.Add(dropItem);
                OnDropItemsArea?.Invoke(true);
            }
        }

        private void OnLeaveDropItemArea(object someObject)
        {
            var dropItem = (IDropItem)someObject;
            if (_dropItemsInArea.Contains(dropItem))
            {
                _dropItemsInArea.Remove(dropItem);
                OnDropItemsArea?.Invoke(false);
            }
        }

        private void OnTouchGroundFromView(object someObject)
        {
            OnTouchGround?.Invoke();
        }

        private void OnCharacterSpawn()
        {
            SetHitColliderState(true);
        }

        private void OnCharacterDie()
        {
            // Dying clears all tracked items and reports that none are in reach.
            _dropItemsInArea.Clear();
            OnDropItemsArea?.Invoke(false);
            SetHitColliderState(false);
        }

        private void SetHitColliderState(bool state)
        {
            _binder.InvokeEvent(EHittingLogicUnit.SetHitColliderState, state);
        }

        public void CustomUpdate(float deltaTime)
        {
            // While invulnerable, death-area damage neither applies nor accumulates. The time may
            // go below zero: 0.05 left and a deltaTime of 0.1 leaves -0.05.
            if (IsInvulnerability)
            {
                _invulnerabilityTime -= deltaTime;
                return;
            }

            if (_character.IsLocal)
            {
                if (_character.Model.IsLive == false)
                {
                    return;
                }

                if (_inDeathArea == false)
                {
                    // With damage 2 per second and frames of 0.3 s, the sum goes 0.6, then 1.2, a
                    // point is taken and 0.2 remains. At most one point is taken per frame.
                    _deathAreaCountDamage += deltaTime * _deathAreaTakeDamage;
                    if (_deathAreaCountDamage >= 1)
                    {
                        _character.Model.TakeDamage(1, EHitType.Normal, EDamageType.DeathArea, EWeaponType.None, 0, _character.Id);
                        _deathAreaCountDamage--;
                    }
                }
            }
        }

        public void Dispose()
        {
            // Clears every subscriber to this controller's events.
            OnHit = null;
            OnDropItemsArea = null;
            OnTouchGround = null;
        }
    }
}
