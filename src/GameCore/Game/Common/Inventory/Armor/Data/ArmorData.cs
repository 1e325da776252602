/*
 * Settable record for one armor kind's name, icon, restored armor amount and drop chance.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Armor.Data
{
    public class ArmorData
    {
        public ArmorData() { }

        public string Name { get; set; }
        public Sprite Icon { get; set; }
        public int RestoredArmor { get; set; }
        public float ChanceToDrop { get; set; }
    }
}
