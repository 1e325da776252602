/*
 * Non-spatial sound player on AudioControllerBase, with spatial blend 0 and a default pool of 5
 * one-shot sources. Initialize registers the scene and common clip folders and replaces the pool
 * size.
 */
using Engine.Extensions.AudioController.Interfaces;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
	public class AudioController2D : AudioControllerBase, IAudioController2D
	{
		#region Private fields

		private const int DefaultPoolSize = 5;

		#endregion

		#region Public constructors

		public AudioController2D() : base("AudioController2D", DefaultPoolSize, 0f)
		{
		}

		#endregion

		#region IAudioController2D impl

		public void Initialize(string path, int poolSize, string commonPath)
		{
			Clips.AddFolder(path);
			Clips.AddFolder(commonPath);
			// The new size takes effect at the next PlayOneShot, which only adds sources up to it
			// and never removes extra ones.
			PoolSize = poolSize;
		}

		public void PlayOneSound(string soundName)
		{
			PlayOneShot(soundName, 1f);
		}

		public void PlayOneSound(string soundName, float volume)
		{
			PlayOneShot(soundName, volume);
		}

		public AudioSource GetAudioSource(string soundName)
		{
			return TakeAudioSource(soundName, 1f);
		}

		public AudioSource GetAudioSource(string soundName, float volume)
		{
			return TakeAudioSource(soundName, volume);
		}

		#endregion
	}
}
