/*
 * Declares a bullet that is set up in two steps. InitializationLogic records the owner id, damage
 * and weapon data. InitializationView places it with a position, direction and shot time. A
 * collision callback can be attached, and Despawn ends the bullet.
 */
using GameCore.Game.Common.Inventory.Weapons.Data;
using System;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Bullets.Interfaces
{
    public interface IBullet
    {
        int OwnerId { get; }
        int Damage { get; }
        WeaponData OwnerWeaponData { get; }

        /// <summary>
        /// Direction is nullable while Position is not, so a bullet can report no direction.
        /// </summary>
        Vector3? Direction { get; }
        Vector3 Dispersion { get; set; }
        Vector3 Position { get; }

        void InitializationLogic(int ownerId, int damage, WeaponData weaponData);

        void InitializationView(Vector3 position, Vector3 direction, double shotTime);

        void SetOnCollisionCallback(Action onCollision);

        void Despawn();
    }
}
