/*
 * Keeps the local player's armor value and the HUD armor indicator in step with the armor
 * inventory group, where slot 0 is the piece in effect. Initialize subscribes to player damage and
 * to group events. Added items trigger a search that moves the piece with the highest quantity
 * into slot 0. Reordering refreshes the armor value from slot 0. Damage is taken off slot 0's
 * quantity until that piece is used up and removed. Dispose drops these subscriptions.
 */
using System.Linq;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;

namespace GameCore.Game.Common.Inventory.Armor.Controllers
{
    public class ArmorController : IArmorController
    {
        private readonly IHudController _hudController;

        private IPlayer _localPlayer;
        private IInventoryGroupAdvanced<IArmor> _armorGroup;

        public ArmorController(IHudController hudController)
        {
            _hudController = hudController;
        }

        public void Initialize(IPlayer localPlayer)
        {
            _localPlayer = localPlayer;
            
            _armorGroup = _localPlayer.Inventory.Armor;
            _localPlayer.Model.OnTakeDamage += OnTakeDamage;
            
            _armorGroup.OnAddItem += OnAddItem;
            _armorGroup.OnChangeOrder += OnChangeOrder;
        }

        /// <summary>
        /// Death-area damage bypasses armor. Otherwise the full damage comes off the slot-0 item:
        /// quantity 30 and damage 45 give -15, so the piece is removed and the indicator hidden,
        /// and the excess 15 is not passed on here.
        /// </summary>
        private void OnTakeDamage(EHitType hitType, EDamageType damageType, Weapons.Enums.EWeaponType weaponType, int damageOwnerId, int damage)
        {
            if (damageType == EDamageType.DeathArea)
            {
                return;
            }
            
            var armor = _armorGroup.GetItem(0);
            if (_armorGroup.ItemsCount == 0 || armor == null)
            {
                return;
            }
            
            armor.Data.ChangeQuantity(-damage);
            _armorGroup.OnChangeItemQuantity(armor);

            if (armor.Data.Quantity <= 0)
            {
                _armorGroup.Remove(armor);
                _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            }
        }

        private void OnAddItem(IArmor inventoryItem, int index)
        {
            FindAndSelectBestArmor();
        }

        /// <summary>
        /// The index arguments are ignored. Whatever piece now sits in slot 0 sets the player's
        /// armor, and an empty slot 0 means zero armor and a hidden indicator.
        /// </summary>
        private void OnChangeOrder(int indexA, int indexB)
        {
            var item = _armorGroup.GetItem(0);

            if (item == null)
            {
                _localPlayer.Model.SetArmor(0);
                _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            }
            else
            {
                _localPlayer.Model.SetArmor(item.Quantity);
                _hudController.SetElementState(EHudControllerElement.PlayerArmor, true);
            }
        }

        /// <summary>
        /// Linear scan for the highest Quantity. Ties keep the earlier item, so for quantities 20,
        /// 50 and 50 the first 50 wins.
        /// </summary>
        public void FindAndSelectBestArmor()
        {
            if (_armorGroup.ItemsCount == 0)
            {
                _localPlayer.Model.SetArmor(0);
                _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            }
            else
            {
                var items = _armorGroup.GetContainsItems();
                var bestArmor = items.FirstOrDefault();

                foreach (var itemArmor in items)
                {
                    if (itemArmor.Quantity > bestArmor.Quantity)
                    {
                        bestArmor = itemArmor;
                    }
                }

                // When the best piece is not in slot 0, it is swapped with the first other item
                // returned by GetContainsItems, provided that item has a valid index.
                if (_armorGroup.GetIndexByItem(bestArmor) != 0)
                {
                    var itemArmor = items.FirstOrDefault(i => i != bestArmor);
                    var armorIndex = _armorGroup.GetIndexByItem(itemArmor);
                    if (armorIndex > -1)
                    {
                        _armorGroup.Transpose(bestArmor, itemArmor);
                    }
                }
                
                // The value is read from slot 0 rather than from bestArmor, so it reflects the
                // group's order after any swap.
                var bestSelectedItem = _armorGroup.GetItem(0);
                _localPlayer.Model.SetArmor(bestSelectedItem.Quantity);
                _hudController.SetElementState(EHudControllerElement.PlayerArmor, true);
            }
        }

        /// <summary>
        /// Assumes Initialize has run, since _localPlayer and _armorGroup are dereferenced without
        /// checks.
        /// </summary>
        public void Dispose()
        {
            _localPlayer.Model.OnTakeDamage -= OnTakeDamage;
            _armorGroup.OnAddItem -= OnAddItem;
            _armorGroup.OnChangeOrder -= OnChangeOrder;
        }
    }
}
