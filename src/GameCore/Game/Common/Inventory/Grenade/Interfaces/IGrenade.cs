/*
 * Declares a grenade that holds GrenadeData, which can be read and replaced.
 */
using GameCore.Game.Common.Inventory.Grenade.Data;

namespace GameCore.Game.Common.Inventory.Grenade.Interfaces
{
    public interface IGrenade
    {
        GrenadeData GrenadeData { get; set; }
    }
}
