/*
 * Facade over the 2D and 3D sound controllers that also runs one music track. Music borrows a
 * source from the 2D controller, and stopping it returns that source to the 2D controller's free
 * list. Music volume is the per-track base volume times a separate music volume, set directly on
 * the source, so SetSoundsVolume does not change it.
 */
using Engine.Extensions.AudioController.Interfaces;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
	public class SimpleAudioController : IAudioController
	{
		#region Private fields

		private AudioSource _musicSource;
		private float _musicBaseVolume = 1f;
		private float _musicVolume = 1f;

		#endregion

		#region Public constructors

		public SimpleAudioController(IAudioController2D audioController2D, IAudioController3D audioController3D)
		{
			AudioController2D = audioController2D;
			AudioController3D = audioController3D;
		}

		#endregion

		#region IAudioController impl

		public IAudioController2D AudioController2D { get; }

		public IAudioController3D AudioController3D { get; }

		public void Initialize2DAudio(string path, int poolSize, string commonPath)
		{
			AudioController2D.Initialize(path, poolSize, commonPath);
		}

		public void PlayMusic(string musicName, float volume, bool loop)
		{
			// Any current track is stopped first, so at most one music source is held at a time.
			StopMusic();

			_musicBaseVolume = volume;
			_musicSource = AudioController2D.GetAudioSource(musicName, 1f);

			if (_musicSource == null)
				return;

			_musicSource.loop = loop;
			_musicSource.volume = _musicBaseVolume * _musicVolume;
			_musicSource.Play();
		}

		public void SetMusicVolume(float volume)
		{
			_musicVolume = Mathf.Clamp01(volume);

			// With no music playing only the stored value changes; the next PlayMusic applies it.
			if (_musicSource != null)
				_musicSource.volume = _musicBaseVolume * _musicVolume;
		}

		public void SetSoundsVolume(float volume)
		{
			AudioController2D.SetVolume(volume);
			AudioController3D.SetVolume(volume);
		}

		public void Dispose()
		{
			StopMusic();
			AudioController2D.Dispose();
			AudioController3D.Dispose();
		}

		#endregion

		#region Private methods

		private void StopMusic()
		{
			if (_musicSource != null)
				AudioController2D.ReturnAudioSource(_musicSource);

			_musicSource = null;
		}

		#endregion
	}
}
