/*
 * Links weapon state to networking. The local player publishes its current weapon key and a
 * serialized weapon list as the network properties "CurrentWeapon" and "Weapons". Remote players
 * subscribe to those properties and rebuild their inventory and current weapon from them. Bots and
 * remote players refresh third-person weapon states through one updater that the builder shares
 * among all owners it builds.
 */
using System.Linq;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using Network.Interfaces;
using GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Shared;
using General.Interfaces;
using General.SkinsDataProvider.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Containers.Builders
{
    public class WeaponsContainerBuilder : IWeaponsContainerBuilder
    {
        private const string WeaponsPropName = "Weapons";
        private const string CurrentWeaponPropName = "CurrentWeapon";

        private readonly IWeaponFactory _weaponFactory;
        private readonly SharedData _sharedData;
        private readonly ISkinsDataProvider _skinResourcesProvider;

        /// <summary>
        /// One updater is made per builder and is shared by every owner passed to it.
        /// </summary>
        private readonly WeaponThirdPersonCameraUpdateStates _weaponRemotePlayersStatesUpdater;

        public WeaponsContainerBuilder(IWeaponFactory weaponFactory, SharedData sharedData, ISkinsDataProvider skinResourcesProvider)
        {
            _weaponFactory = weaponFactory;
            _sharedData = sharedData;
            _skinResourcesProvider = skinResourcesProvider;
            _weaponRemotePlayersStatesUpdater = new WeaponThirdPersonCameraUpdateStates(Vector2.zero);
        }
        
        public void BuildLocalPlayerWeapons(IPlayer owner)
        {
            // Called on the local player after its properties exist; the null-conditional calls
            // make publishing a no-op while NetworkPlayerProperties is unset.
            owner.WeaponsContainer.OnChangeCurrentWeapon += weaponKey =>
            {
                owner.NetworkContainer.NetworkPlayerProperties?.SetProperty(CurrentWeaponPropName, weaponKey);
                
                if (owner.WeaponsContainer.CurrentWeapon != null)
                {
                    // Hands take the material of the skin named in shared data whenever a weapon
                    // becomes current.
                    var material = _skinResourcesProvider.GetSkinData(_sharedData.SkinName).HandsMaterial;
                    owner.WeaponsContainer.CurrentWeapon.SetHandsMaterial(material);
                }
            };
            
            // Ignores which item changed and publishes the whole list again, as each item's
            // serialized data joined with ';'.
            OnInvetoryItemDelegate<IWeapon> weaponsListHandler = (item, index) =>
            {
                var serializedWeaponsList = string.Join(";", owner.Inventory.Weapons.GetContainsItems().Select(i => i.Data.Serialize()));
                owner.NetworkContainer.NetworkPlayerProperties?.SetProperty(WeaponsPropName, serializedWeaponsList);
            };
            
            // The same handler serves both adds and removes, so any inventory change republishes
            // the full list.
            owner.Inventory.Weapons.OnAddItem += weaponsListHandler;
            owner.Inventory.Weapons.OnRemoveItem += weaponsListHandler;
        }

        public void BuildRemotePlayerWeapons(IPlayer owner)
        {
            // These subscriptions dereference NetworkPlayerProperties directly, so the network
            // container must be built first.
            SubscribeChangeWeapons(owner);
            SubscribeChangeCurrentWeapon(owner);
            // Weapon states are refreshed again on each spawn.
            owner.OnSpawn += () => _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());
        }

        public void BuildBotWeapons(IBot owner)
        {
            owner.WeaponsContainer.OnChangeCurrentWeapon += weaponName => _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());
        }

        private void SubscribeChangeWeapons(IPlayer owner)
        {
            owner.NetworkContainer.NetworkPlayerProperties.SubscribeChangeProperty(WeaponsPropName, () =>
            {
                var serializedPlayerWeapons = owner.NetworkContainer.NetworkPlayerProperties.GetProperty(WeaponsPropName) as string;
                if (!string.IsNullOrEmpty(serializedPlayerWeapons))
                {
                    // A lazy query, so each enumeration below splits and parses the string again.
                    var weaponDatas = serializedPlayerWeapons.Split(';').Select(s => new InventoryItemData(s));
                    // Copied to a list so removing items inside the loop doesn't change the
                    // collection being iterated.
                    var ownerWeapons = owner.Inventory.Weapons.GetContainsItems().ToList();
                    
                    // For "A;B" with owned weapons A and C, C is removed here and B is considered
                    // for creation below.
                    foreach (var item in ownerWeapons)
                    {
                        if (weaponDatas.All(i => i.Name != item.Name))
                        {
                            owner.Inventory.Weapons.Remove(item);
                        }
                    }
                    
                    foreach (var data in weaponDatas)
                    {
                        // Skips empty entries, such as those produced by a trailing ';'.
                        if (string.IsNullOrEmpty(data.Name)) continue;
                        // Creates and pushes only when the inventory reports the name as
                        // available.
                        if (owner.Inventory.Weapons.CheckAvailable(data.Name))
                        {
                            var item = _weaponFactory.CreateWeapon(data.Name, owner);
                            owner.Inventory.Weapons.Push(item);
                        }
                    }

                    _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());
                    
                }
                else
                {
                    // A missing or empty list means the remote player holds no weapons.
                    owner.Inventory.Weapons.RemoveAll();
                }

                // Runs after either branch, keeping the default weapon's hands hidden.
                owner.WeaponsContainer.DefaultWeapon?.SetVisibleHands(false);
            });
        }
        
        private void SubscribeChangeCurrentWeapon(IPlayer owner)
        {
            owner.NetworkContainer.NetworkPlayerProperties.SubscribeChangeProperty(CurrentWeaponPropName, () =>
            {
                var weaponKey = owner.NetworkContainer.NetworkPlayerProperties.GetProperty(CurrentWeaponPropName) as string;
                // A key that matches the default weapon's name selects the default weapon instead
                // of an inventory lookup.
                if (weaponKey == owner.WeaponsContainer?.DefaultWeapon?.Name)
                {
                    owner.WeaponsContainer.SetCurrentWeapon(owner.WeaponsContainer.DefaultWeapon);
                }
                else
                {
                    var currentWeapon = owner.Inventory.Weapons.GetWeaponByName(weaponKey);
                    owner.WeaponsContainer.SetCurrentWeapon(currentWeapon);
                }

                _weaponRemotePlayersStatesUpdater.UpdateWeaponsStates(owner.Inventory.Weapons.GetContainsItems());
                // The animation controller is told after the current weapon and the weapon states
                // are updated.
                owner.AvatarsContainer.AvatarAnimationController.OnWeaponChange();

                owner.WeaponsContainer.DefaultWeapon?.SetVisibleHands(false);
            });
        }
    }
}
