/*
 * Holds one weapon's settings, read by Weapon and DefaultMagazine.
 */
using GameCore.Game.Common.Inventory.Weapons.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Data
{
    public class WeaponData
    {
        public EWeaponType WeaponType { get; set; }
        public string WeaponName { get; set; }
        public int Id { get; set; }
        public Sprite WeaponIcon { get; set; }
        /// <summary>
        /// This name is matched against ammo item names by the magazine and passed to the bullet
        /// factory for each pellet.
        /// </summary>
        public string BulletName { get; set; }
        /// <summary>
        /// This is the magazine capacity, not a live count.
        /// </summary>
        public int BulletCount { get; set; }
        /// <summary>
        /// Sets how many bullets one shot creates. One shot still spends a single round, whatever
        /// this count is.
        /// </summary>
        public int PelletsCount { get; set; }
        public int Damage { get; set; }
        /// <summary>
        /// Sets the seconds between shots. The magazine also uses it as the delay before refilling
        /// an emptied magazine.
        /// </summary>
        public float Cooldown { get; set; }
        public float ReloadTime { get; set; }
        public float Dispersion { get; set; }
        public string SoundShot { get; set; }
        public string SoundReload { get; set; }
        public string SoundBulletImpact{ get; set; }
        public bool Enable { get; set; }
    }
}
