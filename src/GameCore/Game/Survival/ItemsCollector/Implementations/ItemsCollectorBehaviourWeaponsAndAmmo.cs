/*
 * Chooses which weapons and ammo to pick up from a list of item data. Weapons are planned first,
 * so that bullets of newly chosen weapons also count as wanted ammo. Ammo is then taken only when
 * it matches a bullet name of a held or planned weapon and a slot is free or already planned for
 * that name. Slot counts are local copies, decremented as items are planned.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Survival.ItemsCollector.Interfaces;

namespace GameCore.Game.Survival.ItemsCollector.Implementations
{
    public class ItemsCollectorBehaviourWeaponsAndAmmo : IItemsCollectorBehaviour
    {
        private readonly IInventoryWeaponGroup _weapons;
        private readonly IInventoryGroupAdvanced<IAmmo> _ammos;
        private readonly IWeaponDataProvider _weaponDataProvider;

        public ItemsCollectorBehaviourWeaponsAndAmmo(IInventoryWeaponGroup weapons, IInventoryGroupAdvanced<IAmmo> ammos,
            IWeaponDataProvider weaponDataProvider)
        {
            _weapons = weapons;
            _ammos = ammos;
            _weaponDataProvider = weaponDataProvider;
        }

        public IEnumerable<IInventoryItemData> FindItemsToTake(IList<IInventoryItemData> allItemsData)
        {
            var result = new List<IInventoryItemData>();
            var bulletNames = new HashSet<string>(_weapons.GetContainsItems()
                .Where(w => w != null)
                .Select(w => w.WeaponData.BulletName));

            var freeEquip = _weapons.FreeEquipedCount;
            var freePistols = _weapons.FreePistolsCount;
            var freeLarge = _weapons.FreeLargeCount;
            var plannedWeapons = new HashSet<string>();

            foreach (var item in allItemsData.Where(i => i.ItemType == EInventoryItemType.Weapon))
            {
                // Duplicates of an already planned name and weapons already owned are skipped.
                if (plannedWeapons.Contains(item.Name) || _weapons.GetWeaponByName(item.Name) != null)
                {
                    continue;
                }

                var weaponData = _weaponDataProvider.GetWeaponData(item.Name);
                // A general equipped slot is used first; only when none is left does the weapon
                // need a pistol slot or, for any other type, a large slot.
                if (freeEquip > 0)
                {
                    freeEquip--;
                }
                else if (weaponData.WeaponType == EWeaponType.Pistol && freePistols > 0)
                {
                    freePistols--;
                }
                else if (weaponData.WeaponType != EWeaponType.Pistol && freeLarge > 0)
                {
                    freeLarge--;
                }
                else
                {
                    continue;
                }

                plannedWeapons.Add(item.Name);
                bulletNames.Add(weaponData.BulletName);
                result.Add(item);
            }

            var freeAmmoSlots = _ammos.FreeCount;
            var plannedAmmo = new HashSet<string>();

            foreach (var item in allItemsData.Where(i => i.ItemType == EInventoryItemType.Ammo))
            {
                if (!bulletNames.Contains(item.Name))
                {
                    continue;
                }

                // Only a new ammo name uses a slot, and names already held need none. E.g. with
                // one free slot and items A, B, A where neither is held, both A stacks are taken
                // and B is skipped.
                if (_ammos.GetByName(item.Name) == null && !plannedAmmo.Contains(item.Name))
                {
                    if (freeAmmoSlots == 0)
                    {
                        continue;
                    }

                    freeAmmoSlots--;
                    plannedAmmo.Add(item.Name);
                }

                result.Add(item);
            }

            return result;
        }
    }
}
