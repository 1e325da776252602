/*
 * Audio entry point: the 2D and 3D sound controllers, 2D clip setup, one music track, and separate
 * music and sound volumes.
 */
using System;

namespace Engine.Extensions.AudioController.Interfaces
{
	public interface IAudioController : IDisposable
	{
		#region Properties

		IAudioController2D AudioController2D { get; }

		IAudioController3D AudioController3D { get; }

		#endregion

		#region Methods

		void Initialize2DAudio(string path, int poolSize, string commonPath);

		void PlayMusic(string musicName, float volume, bool loop);

		void SetMusicVolume(float volume);

		void SetSoundsVolume(float volume);

		#endregion
	}
}
