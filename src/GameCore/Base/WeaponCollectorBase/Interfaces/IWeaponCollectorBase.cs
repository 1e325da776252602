/*
 * Declares weapon collection in the base: initialize with the local player, then try to collect a
 * weapon.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;

namespace GameCore.Base.WeaponCollectorBase.Interfaces
{
    public interface IWeaponCollectorBase
    {
        void Initialize(IPlayer localPlayer);
        void TryToCollectWeapon();
    }
}
