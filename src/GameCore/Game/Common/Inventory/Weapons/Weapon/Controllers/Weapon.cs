/*
 * Builds a usable weapon from its data, magazine, animator, aim and dispersion behaviours, bullet
 * factory and audio. Every view-side action goes through _binder under an EWeaponLogicUnit key, so
 * BinderInitialize must run before any setter, shot, reload relay or Dispose. Local shots create
 * one bullet per pellet, play the shot sound and spend one magazine round. NetworkShot replays a
 * remote shot without touching ammo or cooldown. When the magazine starts a reload, the binder and
 * animator are told, and the reload sound plays only for a local player's selected weapon.
 */
using System;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using Engine.LBV.Interfaces;
using Engine.SignalBus.Structure;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    public class Weapon : AbstractInventoryItem, IWeapon
    {
        public event Action OnShot;
        #region Public Properties
        
        public  ICharacter                      Owner { get; }
        public  WeaponData                      WeaponData { get; }
        public  IWeaponAnimatorController       WeaponAnimatorController { get; }
        public  IWeaponMagazine                 WeaponMagazine { get; }
        public  IWeaponAimBehavior              AimBehavior { get; }
        /// <summary>
        /// Set from outside through SetSelectedState; only the reload sound reads it here.
        /// </summary>
        public bool Selected { get; private set; }
        public bool Visible { get; private set; }

        #endregion

        #region Private Variables

        private readonly IPlayer _player;

        private readonly IBulletFactory _bulletFactory;
        private readonly IUnityTimeProvider _timeProvider;
        private readonly IDispersionBehavior _dispersionBehavior;
        private readonly IAudioController _audioController;
        
        /// <summary>
        /// Holds the time-provider time of the latest local shot and is the base of the cooldown
        /// check.
        /// </summary>
        private float _lastShotTime;

        #endregion

        #region Network

        private IBinder<EWeaponLogicUnit> _binder;
        
        #endregion
        
        private AudioSource _reloadAudioSource;
        
        /// <summary>
        /// The magazine is primed from the inventory before OnReload is subscribed, and _binder is
        /// still unset at this point. A reload started during priming is therefore not relayed to
        /// the binder or animator.
        /// </summary>
        public Weapon(ICharacter owner, WeaponData weaponData, IInventoryItemData inventoryItemData,IBulletFactory bulletFactory, 
                      IDispersionBehavior dispersionBehavior, IWeaponMagazine weaponMagazine, 
                      IWeaponAnimatorController weaponAnimatorController, IWeaponAimBehavior weaponAimBehavior, 
                      IUnityTimeProvider timeProvider, IAudioController audioController)
            :base(inventoryItemData)
        {
            Owner = owner;
            WeaponData = weaponData;
            WeaponMagazine = weaponMagazine;
            WeaponAnimatorController = weaponAnimatorController;
            AimBehavior = weaponAimBehavior;
            
            _bulletFactory = bulletFactory;
            _dispersionBehavior = dispersionBehavior;
            _timeProvider = timeProvider;
            _audioController = audioController;
            
            AimBehavior.SetWeapon(this);
            
            WeaponMagazine.OnChangeAmmoInvoke();
            WeaponMagazine.OnReload += WeaponMagazineReload;

            // Remote or non-player owners leave _player null. That mutes the reload sound and
            // skips the sniper camera kick.
            if (Owner.IsLocal && Owner is IPlayer)
                _player = Owner as IPlayer;
        }

        #region Network

        public void BinderInitialize(IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
        }

        #endregion

        #region Public Methods
        
        /// <summary>
        /// This setter and the ones after it only pass their value through the binder; SetVisible
        /// and SetSelectedState also keep a local copy.
        /// </summary>
        public void SetRotationToPosition(Vector3 position)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetLookAtPosition, position);
        }

        public void SetVisible(bool visible)
        {
            Visible = visible;
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisible, visible);
        }
        
        public void SetVisibleHands(bool visible)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetVisibleHands, visible);
        }
        
        public void SetHandsMaterial(Material material)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetHandsMaterial, material);
        }
        
        public void SetSelectedState(bool state)
        {
            Selected = state;
        }

        public void SetRpcController(INetworkRPCController networkRpcController)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetRpcController, networkRpcController);
        }
        
        public void SetParent(Transform parentTransform)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetParent, parentTransform);
        }

        public void SetViewportShotValues(Vector2 values)
        {
            _binder.InvokeEvent(EWeaponLogicUnit.SetViewportShotValues, values);
        }

        /// <summary>
        /// Example: with Cooldown 0.5 and the last shot at 10.0, shooting is allowed from 10.5 on.
        /// It also needs no reload in progress and at least one matching round in the whole
        /// inventory.
        /// </summary>
        public bool GetShootAvailable()
        {
            return _timeProvider.Time >= _lastShotTime + WeaponData.Cooldown && !WeaponMagazine.IsReloading &&
                   WeaponMagazine.TotalBulletCount > 0;
        }
        
        #endregion

        #region Private Methods

        /// <summary>
        /// Calls Shoot on the dispersion behaviour once per bullet, so each pellet of a
        /// multi-pellet shot takes its own dispersion. The impact sound is hooked up only when a
        /// sound name is set.
        /// </summary>
        private IBullet CreateLocalBullet()
        {
            var bullet = _bulletFactory.CreateBullet(WeaponData.BulletName);
            bullet.SetOnCollisionCallback(()=>
            {
                if (!string.IsNullOrEmpty(WeaponData.SoundBulletImpact))
                    _audioController.AudioController3D.PlayOneSound(WeaponData.SoundBulletImpact, bullet.Position);
            });
            if (_dispersionBehavior != null)
            {
                _dispersionBehavior.Shoot();
                bullet.Dispersion = _dispersionBehavior.CalculateDispersion();
            }

            return bullet;
        }

        /// <summary>
        /// Start plays the sound, tells the binder and starts the reload animation; Done only
        /// resets the animator triggers.
        /// </summary>
        private void WeaponMagazineReload(EReloadState reloadState)
        {
            if (reloadState == EReloadState.Start)
            {
                if (_player != null && Selected)
                {
                    // The reload audio source is fetched once and reused, and Dispose hands it
                    // back.
                    if (_reloadAudioSource == null)
                        _reloadAudioSource = _audioController.AudioController2D.GetAudioSource(WeaponData.SoundReload);
                    _reloadAudioSource?.Play();
                }
                _binder.InvokeEvent(EWeaponLogicUnit.Reload, null);
                WeaponAnimatorController?.Reload();
            }
            else if (reloadState == EReloadState.Done)
            {
                WeaponAnimatorController?.ResetTriggers();
            }
        }

        #endregion
        
        #region Shot
        
        /// <summary>
        /// Creates PelletsCount bullets but spends one round; for example 8 pellets give 8 bullets
        /// and one fewer round. _lastShotTime is set inside the loop, so with zero pellets the
        /// cooldown is not restarted.
        /// </summary>
        public void ShotToCameraDirection()
        {
            OnShot?.Invoke();
            WeaponAnimatorController?.Shot();
            _audioController.AudioController3D.PlayOneSound(WeaponData.SoundShot, this.Owner.Model.Position);

            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = CreateLocalBullet();
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);
                _lastShotTime = _timeProvider.Time;
                _binder.InvokeEvent(EWeaponLogicUnit.ShotToCameraDirection, bullet);
            }
            WeaponMagazine.PopAmmo();
            // The camera kick applies when the local owner is aiming and the owner's current
            // weapon is a sniper. This weapon's own type is not checked.
            if (Owner.IsLocal && AimBehavior.AimState && Owner.WeaponsContainer.CurrentWeapon.WeaponData.WeaponType == EWeaponType.Sniper)
            {
                _player?.AvatarsContainer.AvatarCameraController.ShotUp();
            }
        }

        /// <summary>
        /// Works like ShotToCameraDirection but sends ShotToWeaponDirection to the binder and has
        /// no camera kick.
        /// </summary>
        public void ShotToWeaponDirection()
        {
            OnShot?.Invoke();
            WeaponAnimatorController?.Shot();
            _audioController.AudioController3D.PlayOneSound(WeaponData.SoundShot, this.Owner.Model.Position);

            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = CreateLocalBullet();
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);
                _lastShotTime = _timeProvider.Time;
                _binder.InvokeEvent(EWeaponLogicUnit.ShotToWeaponDirection, bullet);
            }
            WeaponMagazine.PopAmmo();
        }

        /// <summary>
        /// Uses no magazine, dispersion, cooldown or shot animation. Every pellet shares the given
        /// position, direction and shot time.
        /// </summary>
        public void NetworkShot(Vector3 position, Vector3 direction, double shotTime)
        {
            OnShot?.Invoke();
            _audioController.AudioController3D.PlayOneSound(WeaponData.SoundShot, this.Owner.Model.Position);
            for (var i = 0; i < WeaponData.PelletsCount; i++)
            {
                var bullet = _bulletFactory.CreateBullet(WeaponData.BulletName);
                bullet.InitializationLogic(Owner.Id, WeaponData.Damage, WeaponData);
                
                if (!string.IsNullOrEmpty(WeaponData.SoundBulletImpact))
                    bullet.SetOnCollisionCallback(() =>
                    {
                            _audioController.AudioController3D.PlayOneSound(WeaponData.SoundBulletImpact, bullet.Position);
                    });
                
                var data = new NetworkShotData()
                {
                    Position = position,
                    Direction = direction,
                    Bullet = bullet,
                    ShotTime = shotTime
                };
                _binder.InvokeEvent(EWeaponLogicUnit.NetworkShot, data);
            }
        }
        
        #endregion

        /// <summary>
        /// OnReload is detached before the magazine is disposed, so disposal raises nothing back
        /// into this weapon.
        /// </summary>
        public override void Dispose()
        {
            if (_reloadAudioSource != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_reloadAudioSource);
            }
            _binder.InvokeEvent(EWeaponLogicUnit.Dispose, null);
            _dispersionBehavior?.Dispose();
            WeaponMagazine.OnReload -= WeaponMagazineReload;
            WeaponMagazine.Dispose();
            AimBehavior.Dispose();
            OnShot = null;
        }
    }
}
