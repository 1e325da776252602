/*
 * Gives a player the deathmatch starting kit. It loads a JSON text asset from resources, takes its
 * top-level keys as weapon ids, and then pushes ammo of each listed id into the player's inventory
 * with a large fixed quantity. One weapon per key follows. If the asset is missing, it throws
 * before adding anything.
 */
using System;
using System.Linq;
using Engine.Extensions.Unity.UnityResourceProviders;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using General.AnalyticsEvents.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;

namespace GameCore.Game.Deathmatch.StartItems
{
    public class DeathmatchStartItems : IGameStartItems
    {
        private const string StartWeaponsAssetPath = "Jsons/DeathmatchStartWeapons";
        /// <summary>
        /// Passed to ChangeQuantity on every created ammo item.
        /// </summary>
        private const int AmmoQuantity = 9999999;

        private readonly IInventoryItemFactory _inventoryItemFactory;
        private readonly IUnityResourceProvider _resourceProvider;

        public DeathmatchStartItems(
            IInventoryItemFactory inventoryItemFactory,
            IUnityResourceProvider resourceProvider)
        {
            _inventoryItemFactory = inventoryItemFactory;
            _resourceProvider = resourceProvider;
        }

        public void Award(IPlayer player)
        {
            var json = _resourceProvider.LoadAsset<UnityEngine.TextAsset>(StartWeaponsAssetPath);
            // A missing asset stops the award with an exception, so the player gets neither ammo
            // nor weapons.
            if (json == null)
            {
                throw new Exception($"Error. Json: {StartWeaponsAssetPath} - not found in resources.");
            }

            // Only the outer keys are used; the inner string dictionaries are parsed but ignored.
            var mapDictionary = LitJson.JsonMapper.ToObject<System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, string>>>(json.text);
            var weapons = mapDictionary.Keys.ToArray();

            // Ammo is pushed before any weapon is created, so every ammo id in this list is
            // already in the inventory when the weapons are added.
            CreateAmmos(player, "0.45mm", "7.62mm", "5.56mm", "12mm", "0.44mm", "9mm", "0.50BMG", "40mm");
            CreateWeapons(player, weapons);
        }
        
        private void CreateAmmos(IPlayer player, params string[] ammos)
        {
            foreach (var ammoId in ammos)
            {
                var ammo = _inventoryItemFactory.CreateAmmo(player, ammoId);
                ammo.Data.ChangeQuantity(AmmoQuantity);
                player.Inventory.Ammos.Push(ammo);
            }
        }

        private void CreateWeapons(IPlayer player, string[] weapons)
        {
            // Weapons are pushed in the order of the dictionary's keys, one per key.
            for (int i = 0; i < weapons.Length; i++)
            {
                IWeapon weapon = _inventoryItemFactory.CreateWeapon(player, weapons[i]);
                player.Inventory.Weapons.Push(weapon);
            }
        }
    }
}
