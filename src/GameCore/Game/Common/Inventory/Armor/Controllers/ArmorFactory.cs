/*
 * Builds armor items from keyed data: CreateArmor fetches an ArmorData record from the injected
 * provider, copies its name, icon and restored-armor amount into an inventory entry typed as
 * armor, and pairs that entry with the full record in a new Armor.
 */
using System;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Armor.Data;

using Object = UnityEngine.Object;

namespace GameCore.Game.Common.Inventory.Armor.Controllers
{
    public class ArmorFactory : IArmorFactory
    {
        private readonly IArmorDataProvider _armorDataProvider;
        public ArmorFactory(IArmorDataProvider armorDataProvider)
        {
            _armorDataProvider = armorDataProvider;
        }

        public IArmor CreateArmor(string key)
        {
            // No null or key check is done here, so an unknown key behaves however the provider
            // handles it.
            var data = _armorDataProvider.GetArmorData(key);

            var itemData = new InventoryItemData(data.Name, data.Icon, EInventoryItemType.Armor, data.RestoredArmor);
            return new Armor(itemData, data);
        }
    }
}
