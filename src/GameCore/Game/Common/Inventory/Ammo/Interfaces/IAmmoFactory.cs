/*
 * Declares a factory that builds an IAmmo from its string key.
 */
namespace GameCore.Game.Common.Inventory.Ammo.Interfaces
{
    public interface IAmmoFactory
    {
        IAmmo CreateAmmo(string key);
    }
}
