/*
 * Lists the two aid-kit controller units, which start and stop the aid button animation.
 */
namespace GameCore.Game.Common.Inventory.AidKits.Enums
{
    public enum EAidsControllerLogicUnit
    {
        StartAidButtonAnimation,
        StopAidButtonAnimation,
    }
}
