/*
 * Declares a factory that builds an IGrenade from its string key.
 */
namespace GameCore.Game.Common.Inventory.Grenade.Interfaces
{
    public interface IGrenadeFactory
    {
        IGrenade CreateGrenade(string key);
    }
}
