/*
 * Caches audio clips by name. AddFolder preloads every clip in a Resources folder. GetClip
 * searches each added folder in order, then the Sounds folder, then the Resources root, and caches
 * the first hit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Extensions.AudioController.Controllers
{
	public class AudioClipsStorage
	{
		#region Private fields

		private const string DefaultFolder = "Sounds";

		private readonly Dictionary<string, AudioClip> _clips = new Dictionary<string, AudioClip>();
		private readonly List<string> _folders = new List<string>();

		#endregion

		#region Public methods

		public void AddFolder(string folder)
		{
			if (string.IsNullOrEmpty(folder) || _folders.Contains(folder))
				return;

			_folders.Add(folder);

			foreach (var clip in Resources.LoadAll<AudioClip>(folder))
			{
				if (clip != null)
					_clips[clip.name] = clip;
			}
		}

		public AudioClip GetClip(string clipName)
		{
			if (string.IsNullOrEmpty(clipName))
				return null;

			if (_clips.TryGetValue(clipName, out var clip))
				return clip;

			foreach (var folder in _folders)
			{
				clip = Resources.Load<AudioClip>(folder + "/" + clipName);

				if (clip != null)
					break;
			}

			if (clip == null)
				clip = Resources.Load<AudioClip>(DefaultFolder + "/" + clipName);

			if (clip == null)
				clip = Resources.Load<AudioClip>(clipName);

			if (clip == null)
			{
				// Misses are not cached, so each later call for the same name searches again and
				// warns again.
				Debug.LogWarning($"Warning. AudioClip: {clipName} - not found.");
				return null;
			}

			_clips[clipName] = clip;
			return clip;
		}

		public void Clear()
		{
			_clips.Clear();
			_folders.Clear();
		}

		#endregion
	}
}
