/*
 * Gives a spread that grows under rapid fire and decays once firing stops. Shoot raises a
 * multiplier clamped to 0..1 when a shot follows the previous one within 1.5 × Cooldown.
 * CustomUpdate, driven by the event mediator this registers with in its constructor, lowers the
 * multiplier after that window passes. CalculateDispersion scales the random per-axis offset by
 * the multiplier, so an isolated first shot has zero spread. Dispose unregisters from the
 * mediator.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Dispersion
{
    public class TimeSmoothDipersion : IDispersionBehavior, IUpdatable
    {
        private const float DipersionSpeed = 5f;

        private readonly IUnityEventMediator _unityEventMediator;
        private readonly IUnityTimeProvider _timeProvider;
        
        private float _lastShotTime;

        /// <summary>
        /// Multiplier for the spread, kept in 0..1 by Shoot and CustomUpdate.
        /// </summary>
        private float _dipersionValue;

        private WeaponData _weaponData;

        public TimeSmoothDipersion(IUnityEventMediator unityEventMediator, IUnityTimeProvider timeProvider)
        {
            _unityEventMediator = unityEventMediator;
            _timeProvider = timeProvider;
            
            _unityEventMediator.Register(this);
        }

        public void SetWeaponData(WeaponData weaponData)
        {
            _weaponData = weaponData;
        }

        public void Shoot()
        {
            if (_weaponData == null)
            {
                throw new System.Exception("Error. Need set WeaponData");
            }
            
            // Example: with Cooldown 0.1 and Dispersion 0.02 the window is 0.15 s, and each quick
            // follow-up shot adds 0.1. The multiplier therefore reaches its cap of 1 after ten
            // such shots. _lastShotTime starts at 0, so a shot at time 0.15 or earlier also counts
            // as quick.
            if (_timeProvider.Time <= _lastShotTime + _weaponData.Cooldown * 1.5f)
            {
                _dipersionValue += _weaponData.Dispersion * DipersionSpeed;
            }

            _dipersionValue = Mathf.Clamp01(_dipersionValue);

            _lastShotTime = _timeProvider.Time;
        }

        public Vector3 CalculateDispersion()
        {
            if (_weaponData == null)
            {
                throw new System.Exception("Error. Need set WeaponData");
            }
            
            return new Vector3(Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion), 
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion), 
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion)) * _dipersionValue;
        }

        public void CustomUpdate(float deltaTime)
        {
            if (_weaponData == null)
            {
                return;
            }
            
            // Decay starts only after the same 1.5 × Cooldown window used by Shoot, so spread
            // never shrinks between quick shots.
            if (_dipersionValue > 0 && _timeProvider.Time >= _lastShotTime + _weaponData.Cooldown * 1.5f)
            {
                // The multiplier drops by deltaTime per update, so a full multiplier of 1 returns
                // to 0 in about one second.
                _dipersionValue = Mathf.Clamp01(_dipersionValue - deltaTime);
            }
        }
        
        public void Dispose()
        {
            _unityEventMediator.UnRegister(this);
        }
    }
}
