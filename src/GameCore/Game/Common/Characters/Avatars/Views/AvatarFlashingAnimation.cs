/*
 * Blinks an avatar for a set time by toggling its view's visibility every 0.1 seconds while Update
 * is called, then restores the avatar's own visible state.
 */
namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarFlashingAnimation
    {
        private const float FlashTime = 0.1f; 
        private readonly IAvatarControllerView _avatarView;
        private float _flashingTimer;
        private float _flashingCounterTime;
        private bool _flashingCurrentState;

        public AvatarFlashingAnimation(IAvatarControllerView avatar)
        {
            _avatarView = avatar;
        }

        public void Update(float deltaTime)
        {
            if (_flashingTimer > 0)
            {
                // The leftover past 0.1 s is kept, so timing doesn't drift; at most one toggle
                // happens per frame.
                if ((_flashingCounterTime += deltaTime) > FlashTime)
                {
                    _flashingCounterTime -= FlashTime;
                    _flashingCurrentState = !_flashingCurrentState;
                    _avatarView.SetVisibleGameObjectState(_flashingCurrentState);
                }
                if ((_flashingTimer -= deltaTime) < 0)
                {
                    // Restores the avatar's intended visibility once the time is used up.
                    _avatarView.SetVisibleGameObjectState(_avatarView.AvatarVisible);
                }
            }
        }

        internal void Play(float flashingTimer)
        {
            _flashingTimer = flashingTimer;
            _flashingCounterTime = 0;
            // Starts in the visible state, so the first toggle hides the avatar.
            _flashingCurrentState = true;
        }

        internal void Stop()
        {
            // Only clears the timers. Visibility stays as last set.
            _flashingTimer = 0;
            _flashingCounterTime = 0;
        }
    }
}
