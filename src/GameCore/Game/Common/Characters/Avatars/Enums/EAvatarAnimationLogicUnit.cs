/*
 * Names the logic units of the avatar animation controller: playback, movement, look point,
 * animation state and weapon changes.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EAvatarAnimationLogicUnit
    {
        PlayAnimation,
        SetMoveDirection,
        SetLookPoint,
        SetAnimationState,
        OnWeaponChange,
    }
}
