/*
 * Holds a bot id, the killer id, an array of assist ids, the hit, damage and weapon types, and a
 * weapon id.
 */
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Inventory.Weapons.Enums;

namespace PluginWrappers.PhotonTypes.Data
{
    public class PhotonDieBotData
    {
        public int Id { get; set; }
        public int KillerId { get; set; }
        public int[] AssistsId { get; set; }
        public EHitType HitType { get; set; }
        public EDamageType DamageType { get; set; }
        public EWeaponType WeaponType { get; set; }
        public int WeaponId { get; set; }
    }
}
