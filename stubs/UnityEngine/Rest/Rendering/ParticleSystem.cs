// Stand-in for Unity's UnityEngine.ParticleSystem (not the real engine): play state only, no particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		#region Public properties

		public bool isPlaying { get; private set; }

		public bool isPaused { get; private set; }

		public bool isStopped => !isPlaying && !isPaused;

		#endregion

		#region Public methods

		public void Play(bool withChildren = true)
		{
			foreach (var system in Systems(withChildren))
			{
				system.isPlaying = true;
				system.isPaused = false;
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (var system in Systems(withChildren))
			{
				system.isPaused = system.isPlaying || system.isPaused;
				system.isPlaying = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (var system in Systems(withChildren))
			{
				system.isPlaying = false;
				system.isPaused = false;
			}
		}

		#endregion

		#region Private methods

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}

		#endregion
	}
}
