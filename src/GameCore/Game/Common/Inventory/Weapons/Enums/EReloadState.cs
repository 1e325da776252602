/*
 * The two states that OnReload reports: reload started and reload done.
 */
namespace GameCore.Game.Common.Inventory.Weapons.Enums
{
    public enum EReloadState { Start, Done }
}
