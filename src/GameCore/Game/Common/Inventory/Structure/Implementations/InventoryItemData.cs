/*
 * Carries an item's name, icon, type and quantity, and converts to and from a single text line of
 * the form name&type&quantity, with the type stored as its integer value. The icon is not stored;
 * it is reloaded from Resources when the line is read back.
 */
using System;
using GameCore.Game.Common.Inventory.Structure.Enums;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Structure.Implementations
{
    public class InventoryItemData : IInventoryItemData
    {
        public string Name { get; private set; }
        public Sprite Icon { get; private set; }
        public EInventoryItemType ItemType { get; private set; }
        public int Quantity { get; private set; }

        public InventoryItemData(string name, Sprite icon, EInventoryItemType itemType, int quantity)
        {
            Name = name;
            Icon = icon;
            ItemType = itemType;
            Quantity = quantity;
        }
        
        /// <summary>
        /// Expects the text that Serialize produces. Null or empty input throws before any parsing.
        /// </summary>
        public InventoryItemData(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new Exception("Erorr. Invalid json: " + json);
            }
            
            Deserialize(json);
        }
        
        /// <summary>
        /// A negative result clamps to zero: a quantity of 3 with an amount of -5 ends at 0.
        /// </summary>
        public void ChangeQuantity(int amount) 
        {
            Quantity += amount;
            
            if (Quantity < 0)
            {
                Quantity = 0;
            }
        }
        
        public string Serialize()
        {
            var symbol = '&';
            return $"{Name}{symbol}{(int) ItemType}{symbol}{Quantity}";
        }

        private void Deserialize(string value)
        {
            // A name containing '&' would shift the fields, so names must avoid that character to
            // survive a round trip.
            var split = value.Split('&');

            Name = split[0];
            ItemType = (EInventoryItemType) Convert.ToInt32(split[1]);
            Quantity = Convert.ToInt32(split[2]);
            // The path uses the enum's name, not its number. Resources.Load returns null when no
            // sprite exists at that path.
            Icon = Resources.Load<Sprite>($"ItemsIcons/{ItemType}/{Name}");
        }
    }
}
