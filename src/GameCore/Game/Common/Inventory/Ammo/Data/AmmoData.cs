/*
 * Plain definition of one ammo kind, filled by LitJson from the ammo JSON through the
 * parameterless constructor and public setters.
 */
using GameCore.Game.Common.Inventory.Structure.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Ammo.Data
{
    public class AmmoData
    {
        public AmmoData() { }

        public int Quantity { get; set; }

        public int SortOrder { get; set; }

        public string Name { get; set; }
        
        public Sprite Icon { get; set; }
        
        public EInventoryItemType Type { get; set; }
    }
}
