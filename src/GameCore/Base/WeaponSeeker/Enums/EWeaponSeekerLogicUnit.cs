/*
 * Names the logic units of the weapon seeker: viewport values, ray distance and current weapon
 * object.
 */
namespace GameCore.Base.WeaponSeeker.Enums
{
    public enum EWeaponSeekerLogicUnit
    {
        SetViewportValues,
        SetRayDistance,
        SetCurrentWeaponObject,
    }
}
