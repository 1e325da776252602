/*
 * Gives a constant spread. Each axis offset is drawn uniformly from minus to plus the weapon
 * data's Dispersion, independent of shot history, so Shoot and CustomUpdate do nothing.
 * SetWeaponData must be called before CalculateDispersion.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.Unity.UnityTimeProvider.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Dispersion
{
    public class StaticDipersion : IDispersionBehavior, IUpdatable
    {
        private WeaponData _weaponData;

        public StaticDipersion()
        {
            
        }

        public void SetWeaponData(WeaponData weaponData)
        {
            _weaponData = weaponData;
        }

        public void Shoot()
        {
        }

        public Vector3 CalculateDispersion()
        {
            // Example: with a Dispersion of 0.02, each component falls in [-0.02, 0.02].
            return new Vector3(Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion), 
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion), 
                Random.Range(-_weaponData.Dispersion, _weaponData.Dispersion));
        }

        public void CustomUpdate(float deltaTime)
        {
            
        }

        public void Dispose()
        {
            
        }
    }
}
