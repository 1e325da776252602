/*
 * Declares a view that reports whether the avatar is visible and sets the game object's
 * visibility.
 */
namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public interface IAvatarControllerView
    {
        bool AvatarVisible { get; }
        void SetVisibleGameObjectState(bool isShow);
    }
}
