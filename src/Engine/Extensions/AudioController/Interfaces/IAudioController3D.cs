/*
 * Positional sound API: one-shots played at a world position, plus lent AudioSources handed back
 * through ReturnAudioSource.
 */
using System;
using UnityEngine;

namespace Engine.Extensions.AudioController.Interfaces
{
	public interface IAudioController3D : IDisposable
	{
		#region Methods

		void SetVolume(float volume);

		void PlayOneSound(string soundName, Vector3 position);

		AudioSource GetAudioSource(string soundName);

		void ReturnAudioSource(AudioSource audioSource);

		#endregion
	}
}
