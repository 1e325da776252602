/*
 * Declares a factory that builds a weapon from its key for an owning character; the key comes
 * before the owner here.
 */
using GameCore.Game.Common.Characters.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces
{
    public interface IWeaponFactory
    {
        IWeapon CreateWeapon(string weaponKey, ICharacter owner);
    }
}
