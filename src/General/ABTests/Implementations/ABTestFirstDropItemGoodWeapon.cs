/*
 * A/B test that, for players in group 1, puts the strongest enabled weapon into the first drop
 * item of an area, at most once per instance. Strength is damage times pellet count, and a pellet
 * count below 1 counts as 1. The item is added to the drop item itself and also through the drop
 * item mediator.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.DropItems.Items.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using General.ABTests.Enums;
using General.ABTests.Interfaces;

namespace General.ABTests.Implementations
{
    public class ABTestFirstDropItemGoodWeapon : ABTestBase, IABTestFirstDropItemGoodWeapon
    {
        private const int GoodWeaponGroupId = 1;

        private readonly IWeaponDataProvider _weaponDataProvider;
        private readonly IDropItemMediator _dropItemMediator;

        private bool _isWeaponAdded;

        public ABTestFirstDropItemGoodWeapon(IABTestsGroupsStorage groupsStorage, IABTestsInternalDataProvider internalDataProvider,
            IABTestsExternalDataProvider externalDataProvider, IWeaponDataProvider weaponDataProvider, IDropItemMediator dropItemMediator)
            : base(EABTestType.FirstDropItemGoodWeaponTest, groupsStorage, internalDataProvider, externalDataProvider)
        {
            _weaponDataProvider = weaponDataProvider;
            _dropItemMediator = dropItemMediator;
        }

        public void TryAddWeaponToFirstDropItem(IEnumerable<IDropItem> dropItemsInArea)
        {
            // Returns without changes when the test is inactive, when the player is in another
            // group, or when a weapon was already added.
            if (_isWeaponAdded || !IsActive || GroupId != GoodWeaponGroupId)
                return;

            var dropItem = dropItemsInArea.FirstOrDefault();
            var weaponData = _weaponDataProvider.GetAllWeaponDatas()
                .Where(w => w.Enable)
                .OrderByDescending(w => w.Damage * System.Math.Max(1, w.PelletsCount))
                .FirstOrDefault();

            // With no drop item or no enabled weapon, nothing is added and the flag stays clear,
            // so a later call can try again.
            if (dropItem == null || weaponData == null)
                return;

            var itemData = new InventoryItemData(weaponData.WeaponName, weaponData.WeaponIcon, EInventoryItemType.Weapon, 1);
            dropItem.AddInnerItem(itemData);
            _dropItemMediator.AddInnerItem(dropItem, itemData);
            _isWeaponAdded = true;
        }
    }
}
