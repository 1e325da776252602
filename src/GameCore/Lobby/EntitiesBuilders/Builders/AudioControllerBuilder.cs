/*
 * Applies the stored music and sound volumes to the audio controller, keeps them in step with
 * SharedData changes, and starts the lobby music. Build adds the SharedData subscription and
 * Dispose removes it.
 */
using Engine.Extensions.AudioController.Interfaces;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using GameCore.Shared;

namespace GameCore.Lobby.EntitiesBuilders.Builders
{
    internal class AudioControllerBuilder: IAudioControllerBuilder
    {
        private readonly IAudioController _audioController;
        private readonly SharedData _sharedData;

        public AudioControllerBuilder(IAudioController audioController, SharedData sharedData)
        {
            _audioController = audioController;
            _sharedData = sharedData;
        }
        
        public void Build()
        {
            _audioController.SetMusicVolume(_sharedData.MusicVolume);
            _audioController.SetSoundsVolume(_sharedData.SoundVolume);
            // From here on, every SharedData change reapplies both volumes until Dispose runs.
            _sharedData.OnChange += OnChangeSharedData;
            
            _audioController.PlayMusic("LobbyMusic", 0.5f, true);
        }

        private void OnChangeSharedData()
        {
            // Rereads both volumes on any SharedData change, whichever value actually changed.
            _audioController.SetMusicVolume(_sharedData.MusicVolume);
            _audioController.SetSoundsVolume(_sharedData.SoundVolume);
        }

        public void Dispose()
        {
            _sharedData.OnChange -= OnChangeSharedData;
        }
    }
}
