/*
 * Lists the weapon's logic operations: shots along the camera or weapon direction and from the
 * network, view setup, spawn-point lookup, hit effects, reload and dispose.
 */
namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Enums
{
    public enum EWeaponLogicUnit
    {
        ShotToCameraDirection,
        ShotToWeaponDirection,
        NetworkShot,
        SetLookAtPosition,
        SetVisible,
        SetVisibleHands,
        SetHandsMaterial,
        SetRpcController,
        SetParent,
        SetViewportShotValues,
        GetSpawnBulletPointFromView,
        ShowBloodFx,
        ShowGroundFx,
        Reload,
        Dispose
    }
}
