/*
 * Names the logic units of the bot avatar controller: pose and velocity setters, visibility,
 * flashing, collision and nav mesh agent state, move target and interpolation, audio, jumping,
 * values fed from the view, and destruction.
 */
namespace GameCore.Game.Common.Characters.Bots.Avatars.Enums
{
    public enum EBotAvatarControllerLogicUnit
    {
        SetPosition,
        SetRotation,
        SetVelocity,
        SetVisible,
        SetFlashing,
        SetCollisionState,
        SetNavMeshAgentState,
        SetMoveTargetPosition,
        SetInterpolatePosition,
        SetMoveState,
        SetAudioSource,
        TryJump,
        SetPositionFromView,
        SetRotationFromView,
        SetVelocityFromView,
        SetMoveDirectionFromView,
        Destroy,
    }
}
