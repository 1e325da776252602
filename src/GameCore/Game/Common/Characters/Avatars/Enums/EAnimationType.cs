/*
 * Names the avatar animation kinds passed to the play and set-animation-state calls.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EAnimationType
    {
        Idle,
        Die,
        Jump,
        ArmedRifle,
        IsAirdrop,
        FistAttack,
    }
}
