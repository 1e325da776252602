/*
 * Names the logic units of the avatar controller: input directions, pose and velocity setters
 * (some fed from the view), visibility and effects, audio, jumping and looking at a position.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EAvatarLogicUnit
    {
        SetMoveAxisDirection,
        SetAimDirection,
        SetPosition,
        SetPositionFromView,
        SetRotation,
        SetVelocity,
        SetLookPoint,
        SetCollisionState,
        SetVisible,
        SetFlashing,
        SetMoveUpdateState,
        SetAudioSource,
        TryJump,
        Jumped,
        LookAtPosition,
    }
}
