/*
 * Four skin avatar input operations: two current-skin setters and two view-triggered actions.
 */
namespace General.SkinAvatarInputController.Enums {
    public enum ESkinAvatarInputLogicUnit {
        SetCurrentSkinModel,
        SetCurrentSkinWeaponCooldown,

        JumpFromView,
        ShotFromView
    }
}
