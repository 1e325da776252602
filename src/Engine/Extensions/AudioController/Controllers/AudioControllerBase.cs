/*
 * Shared playback core for the 2D and 3D controllers. Clips come from an AudioClipsStorage, and
 * every AudioSource is a child of one root GameObject created on first use. Fire-and-forget sounds
 * reuse a ring of one-shot sources, while TakeAudioSource lends a source to the caller and
 * ReturnAudioSource puts it on a free list. The volume these methods set is the per-call volume
 * times the global Volume, read at play time, so SetVolume does not change sources already
 * playing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
	public abstract class AudioControllerBase
	{
		#region Protected fields

		protected readonly AudioClipsStorage Clips = new AudioClipsStorage();

		protected float Volume = 1f;
		protected int PoolSize;

		#endregion

		#region Private fields

		private readonly string _rootName;
		private readonly float _spatialBlend;
		private readonly List<AudioSource> _oneShotSources = new List<AudioSource>();
		private readonly List<AudioSource> _freeSources = new List<AudioSource>();

		private GameObject _root;
		/// <summary>
		/// Index of the next one-shot source to reuse; it cycles through the pool, so the source
		/// started longest ago is cut first.
		/// </summary>
		private int _nextOneShotSource;

		#endregion

		#region Protected constructors

		protected AudioControllerBase(string rootName, int poolSize, float spatialBlend)
		{
			_rootName = rootName;
			PoolSize = poolSize;
			_spatialBlend = spatialBlend;
		}

		#endregion

		#region Public methods

		public void SetVolume(float volume)
		{
			Volume = Mathf.Clamp01(volume);
		}

		public void ReturnAudioSource(AudioSource audioSource)
		{
			if (audioSource == null)
				return;

			audioSource.Stop();
			audioSource.clip = null;
			audioSource.loop = false;

			// Without a root the source is only stopped and cleared; it does not go on the free
			// list and will not be lent again.
			if (_root == null)
				return;

			audioSource.transform.SetParent(_root.transform);

			if (!_freeSources.Contains(audioSource))
				_freeSources.Add(audioSource);
		}

		public void Dispose()
		{
			if (_root != null)
				Object.Destroy(_root);

			_root = null;
			_oneShotSources.Clear();
			_freeSources.Clear();
			Clips.Clear();
		}

		#endregion

		#region Protected methods

		protected AudioSource PlayOneShot(string soundName, float volume)
		{
			var clip = Clips.GetClip(soundName);

			if (clip == null)
				return null;

			var root = Root;
			_oneShotSources.RemoveAll(source => source == null);

			// Grows the pool to PoolSize, with at least one source, so a zero or negative size
			// still plays.
			while (_oneShotSources.Count < Mathf.Max(1, PoolSize))
				_oneShotSources.Add(CreateSource(root, "OneShot"));

			// The modulo keeps the index valid after destroyed sources were dropped; with index 4
			// and 3 sources left, source 1 is used.
			var audioSource = _oneShotSources[_nextOneShotSource % _oneShotSources.Count];
			_nextOneShotSource = (_nextOneShotSource + 1) % _oneShotSources.Count;

			audioSource.Stop();
			audioSource.clip = clip;
			audioSource.volume = volume * Volume;
			audioSource.Play();

			return audioSource;
		}

		protected AudioSource TakeAudioSource(string soundName, float volume)
		{
			var clip = Clips.GetClip(soundName);

			if (clip == null)
				return null;

			var root = Root;
			_freeSources.RemoveAll(source => source == null);

			AudioSource audioSource;

			if (_freeSources.Count > 0)
			{
				audioSource = _freeSources[_freeSources.Count - 1];
				_freeSources.RemoveAt(_freeSources.Count - 1);
			}
			else
			{
				audioSource = CreateSource(root, soundName);
			}

			audioSource.clip = clip;
			audioSource.volume = volume * Volume;
			audioSource.loop = false;

			return audioSource;
		}

		#endregion

		#region Private methods

		private GameObject Root
		{
			get
			{
				if (_root == null)
				{
					_root = new GameObject(_rootName);
					_oneShotSources.Clear();
					_freeSources.Clear();
				}

				return _root;
			}
		}

		private AudioSource CreateSource(GameObject root, string sourceName)
		{
			var sourceObject = new GameObject(sourceName);
			sourceObject.transform.SetParent(root.transform);

			var audioSource = sourceObject.AddComponent<AudioSource>();
			audioSource.spatialBlend = _spatialBlend;

			return audioSource;
		}

		#endregion
	}
}
