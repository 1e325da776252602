/*
 * Weapon categories. None comes first, so it is the enum's default value.
 */
namespace GameCore.Game.Common.Inventory.Weapons.Enums
{
    public enum EWeaponType
    {
        None,
        Default,
        Melee,
        Pistol,
        Shotgun,
        Sniper,
        Rifle,
        SubmashineGun,
        MashineGun,
    }
}
