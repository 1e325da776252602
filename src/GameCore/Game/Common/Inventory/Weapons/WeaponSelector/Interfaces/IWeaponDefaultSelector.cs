/*
 * Declares a disposable selector that is initialized with an owning character and exposes a single
 * Select call.
 */
using GameCore.Game.Common.Characters.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponDefaultSelector : IDisposable
    {
        void Initialize(ICharacter owner);

        void Select();
    }
}
