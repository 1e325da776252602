/*
 * Runs a short-range melee weapon for a character. A shot plays the first-person weapon animation
 * or the avatar's fist attack, then picks the nearest-in-angle character in front of the owner. If
 * that target is local, a delayed MeleeHit is applied to it, followed by blood, ground or miss
 * effects and sounds. The visual side is reached only through an event binder keyed by
 * EWeaponLogicUnit, so BinderInitialize must run before any method that raises binder events. A
 * nullable reload timer, drained by CustomUpdate, stops a new shot until ReloadTime has elapsed.
 */
namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Characters.Avatars.Data;
    using Characters.Avatars.Enums;
    using CameraControllerSwitcher.Enums;
    using Characters.CharacterStorage.Interfaces;
    using Characters.Enums;
    using Characters.Interfaces;
    using Data;
    using Engine.Extensions.AudioController.Interfaces;
    using Engine.Extensions.Unity.Interfaces;
    using Engine.Extensions.Unity.UnityApi.Interfaces;
    using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
    using Enums;
    using General.Interfaces;
    using Inventory.Structure.Implementations;
    using Inventory.Structure.Interfaces;
    using Inventory.Weapons.Behaviors.Interfaces;
    using Inventory.Weapons.Weapon.Interfaces;
    using Network.Interfaces;
    using UnityEngine;
    using Object = UnityEngine.Object;

    public class WeaponDefault : AbstractInventoryItem, IWeapon, IUpdatable, Engine.LBV.Interfaces.ILogic<EWeaponLogicUnit>
    {
        /// <summary>
        /// These limits are in world units and seconds. Ground effects need a ray hit within 1.4, a
        /// target must be within 2.8 and 22.5 degrees of the weapon's facing, and damage lands 0.35
        /// seconds after the swing.
        /// </summary>
        private const float MaxDistanceToShowGroundFx = 1.4f;
        private const float MaxDistanceToHit = 2.8f;
        private const float TimeBeforeToHit = 0.35f;

        private const float MaxAngleToDetectAttack = 22.5f;

        private readonly IAudioController _audioController;
        private readonly ICharactersStorage _charactersStorage;
        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IUnityAPI _unityAPI;

        /// <summary>
        /// A null value means ready to fire; a number means seconds left before the next shot is
        /// allowed.
        /// </summary>
        private float? _reloadTimer;

        /// <summary>
        /// Key is the ray origin and Value its direction, as ShowFx uses them; the view supplies
        /// this pair through the GetSpawnBulletPointFromView listener.
        /// </summary>
        private KeyValuePair<Vector3, Vector3> _spawnBulletPoint;
        private AudioSource _missHitAudioSource;
        private AudioSource _hitAudioSource;

        private Engine.LBV.Interfaces.IBinder<EWeaponLogicUnit> _binder;

        public WeaponDefault(
            ICharacter owner,
            IWeaponAnimatorController weaponAnimatorController,
            WeaponData weaponData,
            IWeaponAimBehavior weaponAimBehavior,
            IInventoryItemData inventoryItemData,
            IAudioController audioController,
            ICharactersStorage charactersStorage,
            IUnityAPI unityAPI,
            IUnityEventMediator unityEventMediator) : base(inventoryItemData)
        {
            Owner = owner;
            WeaponData = weaponData;
            WeaponAnimatorController = weaponAnimatorController;
            AimBehavior = weaponAimBehavior;
            _audioController = audioController;
            _charactersStorage = charactersStorage;
            _unityEventMediator = unityEventMediator;
            _unityAPI = unityAPI;

            // This registers the weapon with the event mediator; CustomUpdate must be called every
            // frame, or _reloadTimer never expires after the first shot.
            _unityEventMediator.Register(this);
            AimBehavior.SetWeapon(this);

            // Only a local human owner gets pooled 2D audio sources; for bots and remote owners
            // these stay null, and the ?.Play() calls in ShowFx play nothing.
            if (Owner.IsLocal && !Owner.IsBot)
            {
                _missHitAudioSource = _audioController.AudioController2D.GetAudioSource(WeaponData.SoundShot, 1.0f);
                _hitAudioSource = _audioController.AudioController2D.GetAudioSource(WeaponData.SoundBulletImpact, 1.0f);
            }
        }

        public ICharacter Owner { get; }

        public WeaponData WeaponData { get; }

        public IWeaponAnimatorController WeaponAnimatorController { get; }

        public IWeaponMagazine WeaponMagazine { get; }

        public IWeaponAimBehavior AimBehavior { get; }

        public bool Selected { get; private set; }

        public bool Visible { get; private set; }

        public event Action OnShot;

        public void BinderInitialize(Engine.LBV.Interfaces.IBinder<EWeaponLogicUnit> binder)
        {
            _binder = binder;
            // The listener stores whatever the view sends back into _spawnBulletPoint; an object
            // of another type here would throw on the cast.
            _binder.AddListenerObject(EWeaponLogicUnit.GetSpawnBulletPointFromView, o =>
            {
                _spawnBulletPoint = (KeyValuePair<Vector3, Vector3>)o;
            });
        }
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
        /// This always reports true; shots are gated only by _reloadTimer inside the shot methods.
        /// </summary>
        public bool GetShootAvailable()
        {
            return true;
        }

        public void ShotToCameraDirection()
        {
            // For example, with a ReloadTime of 0.5 and frames of 0.2 seconds, CustomUpdate takes
            // the timer to 0.3, then 0.1, then -0.1, which clears it, so the third update
            // re-enables firing.
            if (_reloadTimer == null)
            {
                OnShot?.Invoke();
                Shot();

                _reloadTimer = WeaponData.ReloadTime;
            }
        }

        public void ShotToWeaponDirection()
        {
            if (_reloadTimer == null)
            {
                OnShot?.Invoke();
                Shot();

                _reloadTimer = WeaponData.ReloadTime;
            }
        }

        private void Shot()
        {
            if (Owner.CameraControllerType == ECameraControllerType.FirstPerson)
            {
                WeaponAnimatorController?.Shot();
            }
            else
            {
                Owner.AvatarAnimationController.PlayAnimation(EAnimationType.FistAttack);
            }

            // The bullet point is requested after the shot event, so the listener can refresh
            // _spawnBulletPoint before TryAttack reaches ShowFx's raycast.
            _binder.InvokeEvent(EWeaponLogicUnit.ShotToCameraDirection, null);
            _binder.InvokeEvent(EWeaponLogicUnit.GetSpawnBulletPointFromView, null);

            TryAttack();
        }

        /// <summary>
        /// A remote shot reuses the same proximity check and effects, always with the avatar fist
        /// animation; ShowFx uses whatever _spawnBulletPoint was last stored.
        /// </summary>
        public void NetworkShot(Vector3 position, Vector3 direction, double shotTime)
        {
            OnShot?.Invoke();
            Owner.AvatarAnimationController.PlayAnimation(EAnimationType.FistAttack);
            TryAttack();
        }

        private void TryAttack()
        {
            var candidates = new List<ICharacter>();

            foreach (var character in _charactersStorage.GetCharacters())
            {
                // The owner is skipped by reference, so it can never be its own target.
                if (Owner == character)
                    continue;

                var distanceBetween = Vector3.Distance(Owner.Position, character.Position);
                var angleBetween = CalculateAngleBetweenCharacters(Owner, character);

                if (distanceBetween <= MaxDistanceToHit && angleBetween <= MaxAngleToDetectAttack)
                {
                    candidates.Add(character);
                }
            }

            // The smallest angle wins, not the smallest distance. A character at 2.0 units and 10
            // degrees beats one at 1.0 unit and 20 degrees.
            var characterToHit = candidates
                .OrderBy(c => CalculateAngleBetweenCharacters(Owner, c))
                .FirstOrDefault();

            // Damage is applied only to a target that is local on this client; effects below still
            // play for any chosen target.
            if (characterToHit != null && characterToHit.IsLocal)
            {
                var hitInfo = new HitInfo
                {
                    Damage = WeaponData.Damage,
                    HitType = EHitType.Normal,
                    WeaponData = WeaponData,
                    OwnerId = Owner.Id
                };

                // Damage is delayed to match the swing. hitInfo is captured now, so the damage is
                // the value at the time of the shot.
                _unityAPI.StartCoroutineDelegate(WaitPause(TimeBeforeToHit, () =>
                {
                    characterToHit.AvatarHittingController.MeleeHit(hitInfo);
                }));
            }

            ShowFx(characterToHit);
        }

        private void ShowFx(ICharacter characterToHit)
        {
            if (characterToHit != null)
            {
                // The blood effect appears at the target's FirstPersonWeaponRotatePoint position,
                // not at a computed impact point.
                _binder.InvokeEvent(
                    EWeaponLogicUnit.ShowBloodFx,
                    characterToHit.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.FirstPersonWeaponRotatePoint.ToString()).position);

                _hitAudioSource?.Play();
            }
            else if (_unityAPI.PhysicsRaycast(new Ray(_spawnBulletPoint.Key, _spawnBulletPoint.Value),
            out var hitInfo, MaxDistanceToShowGroundFx) && !hitInfo.transform.gameObject.CompareTag("Player"))
            {
                _binder.InvokeEvent(EWeaponLogicUnit.ShowGroundFx, hitInfo.point);
                _hitAudioSource?.Play();
            }
            else
            {
                _missHitAudioSource?.Play();
            }
        }

        private float CalculateAngleBetweenCharacters(ICharacter owner, ICharacter character)
        {
            // The angle is always measured from Owner's rotate point, whatever is passed as the
            // owner argument.
            var nativePoint = Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.FirstPersonWeaponRotatePoint.ToString());

            // Both vectors are flattened to the XZ plane, so height differences do not affect the
            // angle. Vector2.Angle gives an unsigned value from 0 to 180 degrees.
            var shootPointForward = new Vector2(nativePoint.forward.x, nativePoint.forward.z);

            var directionToCharacter = character.Position - Owner.Position;
            var directionToCharacterV2 = new Vector2(directionToCharacter.normalized.x, directionToCharacter.normalized.z);

            // For example, facing (0, 1) with a target offset of (1, 1) gives 45 degrees, which is
            // outside the 22.5 degree limit.
            var angleBetween = Vector2.Angle(shootPointForward, directionToCharacterV2);
            return angleBetween;
        }

        private IEnumerator WaitPause(float time, Action callback)
        {
            // WaitForSeconds uses scaled game time, so the hit delay stretches or pauses with
            // Time.timeScale.
            yield return new WaitForSeconds(time);
            callback();
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_reloadTimer != null)
            {
                _reloadTimer -= deltaTime;
                // Any overshoot below zero is discarded rather than carried into the next reload.
                if (_reloadTimer <= 0)
                {
                    _reloadTimer = null;
                }
            }
        }

        /// <summary>
        /// The pooled audio sources go back to the 2D audio controller, and the view is told to
        /// dispose only if a binder was set. Clearing OnShot drops every subscriber.
        /// </summary>
        public override void Dispose()
        {
            if (_hitAudioSource != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_hitAudioSource);
            }

            if (_missHitAudioSource != null)
            {
                _audioController.AudioController2D.ReturnAudioSource(_missHitAudioSource);
            }

            _binder?.InvokeEvent(EWeaponLogicUnit.Dispose, null);

            OnShot = null;
        }
    }
}
