/*
 * Weapon selector contract that is a logic object over EWeaponSelectorLogicUnit and disposable.
 * Initialize takes the player and a view type, selection works by index or by key string, and
 * UpdateView refreshes the display.
 */
using System;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces
{
    public interface IWeaponSelector :
        ILogic<EWeaponSelectorLogicUnit>,
        IDisposable
    {
        void Initialize(IPlayer player, EWeaponTypeView weaponTypeView);
        void SelectWeapon(int index);
        void SelectWeapon(string weaponKey);
        void UpdateView();
    }
}
