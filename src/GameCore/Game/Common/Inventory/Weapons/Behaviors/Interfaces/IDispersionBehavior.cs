/*
 * Declares a disposable, updatable spread model for a weapon. SetWeaponData supplies the weapon's
 * data, Shoot registers a shot, and CalculateDispersion returns a Vector3, the same type as
 * IBullet.Dispersion.
 */
using Engine.Extensions.Unity.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using System;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces
{
    public interface IDispersionBehavior : IUpdatable, IDisposable
    {
        void Shoot();
        void SetWeaponData(WeaponData weaponData);
        Vector3 CalculateDispersion();
    }
}
