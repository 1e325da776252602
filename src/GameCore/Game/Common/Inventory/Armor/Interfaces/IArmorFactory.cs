/*
 * Declares a factory that builds an IArmor from its string key.
 */
namespace GameCore.Game.Common.Inventory.Armor.Interfaces
{
    public interface IArmorFactory
    {
        IArmor CreateArmor(string key);
    }
}
