/*
 * Positional sound player on AudioControllerBase, with full 3D spatial blend and a default pool of
 * 10 one-shot sources.
 */
using Engine.Extensions.AudioController.Interfaces;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
	public class AudioController3D : AudioControllerBase, IAudioController3D
	{
		#region Private fields

		private const int DefaultPoolSize = 10;

		#endregion

		#region Public constructors

		public AudioController3D() : base("AudioController3D", DefaultPoolSize, 1f)
		{
		}

		#endregion

		#region IAudioController3D impl

		public void PlayOneSound(string soundName, Vector3 position)
		{
			var audioSource = PlayOneShot(soundName, 1f);

			// A missing clip returns null and plays nothing; otherwise the pooled source is moved
			// to the given world position.
			if (audioSource != null)
				audioSource.transform.position = position;
		}

		public AudioSource GetAudioSource(string soundName)
		{
			return TakeAudioSource(soundName, 1f);
		}

		#endregion
	}
}
