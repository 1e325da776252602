/*
 * Carries one hit's attacker id, damage amount, weapon data and hit and damage types from views to
 * the hitting controller.
 */
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Inventory.Weapons.Data;

namespace GameCore.Game.Common.Characters.Avatars.Data
{
    public class HitInfo
    {
        public int OwnerId;
        public int Damage;
        public WeaponData WeaponData;
        public EHitType HitType;
        public EDamageType DamageType;
    }
}
