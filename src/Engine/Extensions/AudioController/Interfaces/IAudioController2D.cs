/*
 * Non-positional sound API: clip folder and pool size setup, one-shot playback, and AudioSources
 * lent out and handed back through ReturnAudioSource.
 */
using System;
using UnityEngine;

namespace Engine.Extensions.AudioController.Interfaces
{
	public interface IAudioController2D : IDisposable
	{
		#region Methods

		void Initialize(string path, int poolSize, string commonPath);

		void SetVolume(float volume);

		void PlayOneSound(string soundName);

		void PlayOneSound(string soundName, float volume);

		AudioSource GetAudioSource(string soundName);

		AudioSource GetAudioSource(string soundName, float volume);

		void ReturnAudioSource(AudioSource audioSource);

		#endregion
	}
}
