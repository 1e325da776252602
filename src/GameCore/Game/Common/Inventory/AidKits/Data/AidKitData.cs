/*
 * Plain definition of one aid-kit kind, filled by LitJson from the aid-kit JSON through the
 * parameterless constructor and public setters.
 */
using UnityEngine;

namespace GameCore.Game.Common.Inventory.AidKits.Data
{
    public class AidKitData
    {
        public AidKitData() { }

        public string Name { get; set; }

        public Sprite Icon { get; set; }

        public float Cooldown { get; set; }

        public int RestoredHp { get; set; }

        public int MaxPlayerHp { get; set; }

        public float RestoreTime { get; set; }

        public float ChanceToDrop { get; set; }
        
        public int Quantity { get; set; }
    }
}
