/*
 * Keeps two ammo counts in step with the owner's ammo inventory: BulletCount is the number of
 * rounds loaded, and TotalBulletCount is all matching ammo the owner has, loaded rounds included.
 * The inventory's add, remove and quantity events, subscribed in the constructor, recount both.
 * Firing goes through PopAmmo, which takes one round from both counts and from the first matching
 * ammo item. When the magazine empties, a refill is armed for the weapon's Cooldown; CustomUpdate
 * counts it down and then calls ReloadInternal, which refills at once and opens a ReloadTime-long
 * window reported through OnReload Start and Done. Dispose removes the mediator registration and
 * the event subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Magazine
{
    public class DefaultMagazine : IWeaponMagazine, IUpdatable
    {
        #region Public Events

        public event Action OnChangeAmmo;
        public event Action OnChangeBullet;
        public event Action<EReloadState>  OnReload;

        #endregion

        #region Public Properties

        public int TotalBulletCount { get; private set; }
        public int BulletCount { get; private set; }
        /// <summary>
        /// This is the magazine capacity taken from the weapon data, not the number of rounds
        /// currently loaded.
        /// </summary>
        public int BulletCountInMagazine => _weaponData.BulletCount;
        public bool IsReloading => _reloadInProgress;
        /// <summary>
        /// Goes from 0 at reload start towards 1 as _reloadTimer counts down. For example,
        /// ReloadTime 2 with 0.5 s left gives 1 - 0.25 = 0.75. The timer ends below zero, so the
        /// value can pass 1 slightly.
        /// </summary>
        public float ReloadProgress => 1f - _reloadTimer / _weaponData.ReloadTime;

        #endregion

        #region Private Variables

        private readonly ICharacter _owner;
        private readonly WeaponData _weaponData;
        private readonly IUnityEventMediator _unityEventMediator;

        //=========================================================

        private bool    _reloadInProgress;
        /// <summary>
        /// These two fields drive the delayed refill armed after the last loaded round is fired,
        /// while _reloadTimer drives the reload window itself.
        /// </summary>
        private bool    _timeoutOfReload;
        private float   _reloadTimer;
        private float   _timeCounterOfReload;
        /// <summary>
        /// This is the first inventory ammo item whose Name equals the weapon's BulletName, and
        /// every round is taken from it. It is null until ImportAmmoItems finds a match.
        /// </summary>
        private IAmmo   _ammoItem;
        /// <summary>
        /// Holds a LINQ Where query rather than a list, so each Sum over it enumerates the
        /// inventory again.
        /// </summary>
        private IEnumerable<IAmmo> _ammoItems;

        #endregion

        #region Public Methods

        /// <summary>
        /// Registering with the mediator is what makes CustomUpdate tick. Both counts stay zero
        /// until OnChangeAmmoInvoke or an inventory event imports the matching ammo.
        /// </summary>
        public DefaultMagazine(ICharacter owner, WeaponData weaponData, IUnityEventMediator unityEventMediator)
        {
            _owner = owner;
            _weaponData = weaponData;
            _unityEventMediator = unityEventMediator;
            _unityEventMediator.Register(this);

            _owner.Inventory.Ammos.OnAddItem += OnAddAmmoItem;
            _owner.Inventory.Ammos.OnRemoveItem += OnRemoveAmmoItem;
            _owner.Inventory.Ammos.OnChangeQuantity += OnChangeQuantityItem;
            _owner.OnDie += OwnerOnDie;
        }

        /// <summary>
        /// Does nothing when no matching ammo item is known. Example: with BulletCount 1 and
        /// TotalBulletCount 5, a shot leaves 0 and 4. A refill is then armed for Cooldown seconds,
        /// and after it ReloadInternal loads Min(capacity, 4) rounds.
        /// </summary>
        public void PopAmmo()
        {
            if (_ammoItem == null) return;
            SubAmmoItemQuantity();
            if (BulletCount == 0)
            {
                ReloadByTimeout(_weaponData.Cooldown);
            }

            // Once the last round of all matching ammo is gone, the current item is removed from
            // the inventory if its quantity is zero.
            if (TotalBulletCount == 0) 
                CheckAmmoItemIsEmpty(_ammoItem);
        }

        /// <summary>
        /// Only reloads when more rounds exist than are loaded; ReloadInternal also requires the
        /// magazine to be below capacity.
        /// </summary>
        public void Reload()
        {
            if (TotalBulletCount > BulletCount)
                ReloadInternal();
        }

        /// <summary>
        /// The clamp applies only after ammo has been imported, because _ammoItems is still null on
        /// the first call from Weapon's constructor. ChangeBackpack then re-imports, recounts and
        /// reloads.
        /// </summary>
        public void OnChangeAmmoInvoke()
        {
            if (_ammoItems != null)
            {
                BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);
            }

            ChangeBackpack();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Picking up matching ammo while the magazine is empty reloads at once.
        /// </summary>
        private void OnAddAmmoItem(IInventoryItem item, int index)
        {
            ImportAmmoItems();
            UpdateTotalBulletCount();
            if (BulletCount == 0 && TotalBulletCount > 0)
                ReloadInternal();
        }

        private void OnRemoveAmmoItem(IInventoryItem item, int index)
        {
            ImportAmmoItems();
            UpdateTotalBulletCount();
        }

        /// <summary>
        /// Only quantity changes to an item with the current ammo's name count. If that item is now
        /// empty, it is removed instead of recounted.
        /// </summary>
        private void OnChangeQuantityItem(IInventoryItem item, int index)
        {
            if (_ammoItem == null) 
                return;
            if (item.Name == _ammoItem.Name && !CheckAmmoItemIsEmpty(_ammoItem))
                UpdateTotalBulletCount();
        }

        /// <summary>
        /// On the owner's death the magazine is topped up to Min(capacity, total) directly, without
        /// a reload timer or OnReload. This is skipped when the magazine is already full or no ammo
        /// is left.
        /// </summary>
        private void OwnerOnDie()
        {
            if (BulletCount == _weaponData.BulletCount || TotalBulletCount == 0)
                return;
            BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);
            OnChangeAmmo?.Invoke();
        }

        /// <summary>
        /// The reload happens only when a matching item exists, and both change events are raised
        /// in every case so listeners refresh.
        /// </summary>
        private void ChangeBackpack()
        {
            ImportAmmoItems();
            UpdateTotalBulletCount();
            if (_ammoItem != null)
                ReloadInternal();
            OnChangeBullet?.Invoke();
            OnChangeAmmo?.Invoke();
        }

        /// <summary>
        /// Needs a loaded round. The inventory is told about the new quantity, so OnChangeQuantity
        /// listeners, this class included, see the change.
        /// </summary>
        private void SubAmmoItemQuantity()
        {
            if (BulletCount > 0)
            {
                BulletCount--;
                TotalBulletCount--;
                CheckAmmoItemIsEmpty(_ammoItem);
                _ammoItem.Data.ChangeQuantity(-1);
                _owner.Inventory.Ammos.OnChangeItemQuantity(_ammoItem);
                OnChangeBullet?.Invoke();
            }
        }

        /// <summary>
        /// Returns true only when the item was empty and has been removed from the inventory.
        /// </summary>
        private bool CheckAmmoItemIsEmpty(IAmmo ammo)
        {
            if (ammo != null && ammo.Quantity == 0)
            {
                _owner.Inventory.Ammos.Remove(ammo);
                return true;
            }
            return false;
        }

        private void ImportAmmoItems()
        {
            // The match is by name, so several stacks of the same ammo all count towards the
            // total.
            _ammoItems = _owner.Inventory.Ammos.GetContainsItems().Where(i => i.Name == _weaponData.BulletName);
            _ammoItem = _ammoItems.FirstOrDefault();
        }

        /// <summary>
        /// Must run after ImportAmmoItems has set _ammoItems. It recounts the total and clamps the
        /// loaded rounds to it: with BulletCount 10 and the total dropping to 6, BulletCount
        /// becomes 6. OnChangeBullet fires only when either count changed.
        /// </summary>
        private void UpdateTotalBulletCount()
        {
            var total = _ammoItems.Sum(i => i.Quantity);
            var bullets = Mathf.Min(BulletCount, total);
            if (total != TotalBulletCount || bullets != BulletCount)
            {
                TotalBulletCount = total;
                BulletCount = bullets;
                OnChangeBullet?.Invoke();
            }
        }

        /// <summary>
        /// Arms the refill only if a reload would be allowed now; CustomUpdate checks that again
        /// when the delay runs out.
        /// </summary>
        private void ReloadByTimeout(float cooldown)
        {
            if (CanReload)
            {
                _timeoutOfReload= true;
                _timeCounterOfReload = cooldown;
            }
        }
        
        //резко меняем  магазин 
        private void ReloadInternal()
        {
            // The rounds become loaded at reload start. The timer only keeps IsReloading true, and
            // Weapon.GetShootAvailable reads that flag to block firing.
            if (CanReload)
            {
                _reloadInProgress = true;
                _reloadTimer = _weaponData.ReloadTime;
                BulletCount = Mathf.Min(_weaponData.BulletCount, TotalBulletCount);
                OnReload?.Invoke(EReloadState.Start);
                OnChangeAmmo?.Invoke();
                OnChangeBullet?.Invoke();
            }
        }

        /// <summary>
        /// A reload needs the magazine below capacity and at least one matching round in the
        /// inventory.
        /// </summary>
        private bool CanReload => BulletCount < _weaponData.BulletCount && TotalBulletCount > 0;

        #endregion

        #region Update

        /// <summary>
        /// The two timers run independently, reload first. A refill that fires in this tick starts
        /// its reload window counting from the next tick.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            //для обновления плавности перезарядки 
            if (_reloadInProgress)
            {
                // Done is raised once, in the first tick where the timer drops below zero.
                if ((_reloadTimer -= deltaTime) < 0f)
                {
                    _reloadInProgress = false;
                    OnReload?.Invoke(EReloadState.Done);
                }             
            }
            //задержка после стрельбы 
            if (_timeoutOfReload)
                if ((_timeCounterOfReload -= deltaTime) < 0f)
                {
                    _timeoutOfReload = false;
                    //бахаем рекавери магазина 
                    ReloadInternal();
                }  
        }

        #endregion

        /// <summary>
        /// OnChangeBullet is not cleared here, unlike OnReload and OnChangeAmmo.
        /// </summary>
        public void Dispose()
        {
            _unityEventMediator.UnRegister(this);
            _owner.Inventory.Ammos.OnAddItem -= OnAddAmmoItem;
            _owner.Inventory.Ammos.OnRemoveItem -= OnRemoveAmmoItem;
            _owner.Inventory.Ammos.OnChangeQuantity -= OnChangeQuantityItem;
            _owner.OnDie -= OwnerOnDie;
            OnReload = null;
            OnChangeAmmo = null;
            
        }
    }
}
