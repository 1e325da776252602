/*
 * Describes one remote shot: its origin, direction, bullet and shot time. Weapon.NetworkShot
 * builds one per pellet and sends it through its binder.
 */
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Data
{
    public class NetworkShotData
    {
        public Vector3 Position { get; set; }
        public Vector3 Direction { get; set; }
        public IBullet Bullet { get; set; }
        public double ShotTime { get; set; }
    }
}
