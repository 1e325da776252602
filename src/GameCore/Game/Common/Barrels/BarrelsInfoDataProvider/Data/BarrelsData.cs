/*
 * Settings for one barrel type read from JSON: its hit points, its maximum explosion damage and
 * its blast radius.
 */
using GameCore.Game.Common.Barrels.Enums;

namespace GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Data
{
    public class BarrelsData
    {
        public EBarrelType Type { get; set; }
        
        public int Hp { get; set; }
        
        public int MaxDamage { get; set; }
        
        public float Radius { get; set; }
    }
}
