/*
 * Declares the window logic for the weapon group. Initialize binds it to an IInventoryWeaponGroup,
 * OnThrowItem reports a weapon to throw, and ResetDragState resets drag handling.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using System;

namespace GameCore.Game.Common.Inventory.InventoryWindow.Interfaces
{
    public interface IInventoryGroupWeaponWindowLogic : ILogic<EInventoryGroupWeaponWindowLogicUnit>, IDisposable
    {
        event Action<IWeapon> OnThrowItem;

        void Initialize(IInventoryWeaponGroup weapons);
        void ResetDragState();
    }
}
