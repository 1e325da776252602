// Stand-in for Unity's UnityEngine.Time (not the real engine): advanced by EngineLoop.RunFrame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime { get; private set; }

		public static float time { get; private set; }

		public static float unscaledTime { get; private set; }

		public static float realtimeSinceStartup { get; private set; }

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float fixedTime => time;

		public static float smoothDeltaTime => deltaTime;

		public static float timeScale { get; set; } = 1f;

		public static int frameCount { get; private set; }

		internal static void Advance(float delta)
		{
			unscaledDeltaTime = delta;
			deltaTime = delta * timeScale;
			// Each frame overwrites fixedDeltaTime with the scaled delta, whereas in Unity it
			// stays as set.
			fixedDeltaTime = deltaTime;
			time += deltaTime;
			unscaledTime += delta;
			realtimeSinceStartup += delta;
			frameCount++;
		}

		internal static void Reset()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
