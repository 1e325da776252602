/*
 * Names the single logic unit of the skin controller: setting a skin.
 */
namespace GameCore.Game.Common.Characters.Avatars.Enums
{
    public enum ESkinLogicUnit
    {
        SetSkin
    }
}
