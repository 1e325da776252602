/*
 * Declares a factory whose one method returns a new, empty inventory.
 */
namespace GameCore.Game.Common.Inventory.Structure.Interfaces
{
    public interface IInventoryFactory
    {
        IInventory CreateEmptyInventory();
    }
}
