/*
 * Names the field-of-view states of the avatar camera: normal, aiming and sniper.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum ECameraFovState
    {
        Normal,
        Aiming,
        Sniper,
    }
}
