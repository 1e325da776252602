/*
 * Declares a factory that builds an IAidKit from its string key.
 */
namespace GameCore.Game.Common.Inventory.AidKits.Interfaces
{
    public interface IAidKitsFactory
    {
        IAidKit CreateAidKit(string key);
    }
}
