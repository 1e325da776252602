// Stand-in for Unity's UnityEngine.AudioSource (not the real engine): keeps its settings and play state on the game clock, no sound.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		#region Private fields

		private float _volume = 1f;
		private bool _playing;
		private bool _paused;
		private float _startTime;
		private float _pausedAt;
		private float _oneShotEnd = float.NegativeInfinity;

		#endregion

		#region Public properties

		public AudioClip clip { get; set; }

		public float volume
		{
			get => _volume;
			set => _volume = Math.Clamp(value, 0f, 1f);
		}

		public float pitch { get; set; } = 1f;

		public bool loop { get; set; }

		public bool mute { get; set; }

		public bool playOnAwake { get; set; } = true;

		public float spatialBlend { get; set; }

		public float minDistance { get; set; } = 1f;

		public float maxDistance { get; set; } = 500f;

		public int priority { get; set; } = 128;

		public bool isPlaying
		{
			get
			{
				if (_playing && !_paused && Ended())
					_playing = false;
				return (_playing && !_paused) || Time.time < _oneShotEnd;
			}
		}

		public float time
		{
			get
			{
				if (!_playing)
					return 0f;

				float elapsed = ((_paused ? _pausedAt : Time.time) - _startTime) * Math.Abs(pitch);
				float length = ClipLength;
				return length > 0f && loop ? elapsed % length : length > 0f ? Math.Min(elapsed, length) : elapsed;
			}
			set
			{
				_startTime = (_paused ? _pausedAt : Time.time) - value / Math.Max(Math.Abs(pitch), 1e-6f);
			}
		}

		#endregion

		#region Public methods

		public void Play()
		{
			_playing = true;
			_paused = false;
			// Playback is measured on the scaled game clock, so timeScale changes it, whereas
			// Unity audio ignores timeScale.
			_startTime = Time.time;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			// Only an end time is kept, so volumeScale is ignored and nothing plays.
			if (clip != null)
				_oneShotEnd = Math.Max(_oneShotEnd, Time.time + clip.length);
		}

		public void Stop()
		{
			_playing = false;
			_paused = false;
			_oneShotEnd = float.NegativeInfinity;
		}

		public void Pause()
		{
			if (!_playing || _paused)
				return;

			_paused = true;
			_pausedAt = Time.time;
		}

		public void UnPause()
		{
			if (!_paused)
				return;

			_paused = false;
			_startTime += Time.time - _pausedAt;
		}

		#endregion

		#region Private methods

		private float ClipLength => clip == null ? 0f : clip.length;

		// A clip with a known length ends unless it loops; a clip without one plays until Stop.
		private bool Ended()
		{
			float length = ClipLength;
			return !loop && length > 0f && (Time.time - _startTime) * Math.Abs(pitch) >= length;
		}

		#endregion
	}
}
