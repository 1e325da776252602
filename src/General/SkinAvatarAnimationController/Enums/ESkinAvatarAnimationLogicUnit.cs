/*
 * Names of the three operations that the skin avatar animation logic exposes.
 */
namespace General.SkinAvatarAnimationController.Enums {
    public enum ESkinAvatarAnimationLogicUnit {
        OnWeaponChange,

        SetAnimationState,
        PlayAnimation
    }
}
