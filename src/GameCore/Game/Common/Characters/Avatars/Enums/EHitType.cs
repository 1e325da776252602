/*
 * Names the hit kinds reported with kills: normal or headshot.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum EHitType
    {
        Normal,
        Headshot
    }
}
