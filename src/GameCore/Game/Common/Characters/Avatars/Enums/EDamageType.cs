/*
 * Lists damage sources. Bullet and Entity are aliases with Weapon's value, so all three compare
 * equal.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EDamageType
    {
        Weapon,
        DeathArea,
        Barrel,
        Bullet = Weapon,
        Entity = Weapon
    }
}
