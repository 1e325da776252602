// Stand-in for Unity's UnityEngine.Screen, Cursor, SleepTimeout, QualitySettings and Gizmos (not the real engine): plain settings, no display.
namespace UnityEngine
{
	public static class Screen
	{
		/// <summary>
		/// Starts at a fixed 1920 by 1080 that only SetResolution changes, whereas Unity reports
		/// the real display.
		/// </summary>
		public static int width { get; private set; } = 1920;

		public static int height { get; private set; } = 1080;

		public static float dpi { get; set; } = 326f;

		public static bool fullScreen { get; set; } = true;

		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

		public static Rect safeArea => new Rect(0f, 0f, width, height);

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }

		public static bool visible { get; set; } = true;
	}

	public static class QualitySettings
	{
		private static int _level = 3;

		public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

		public static int GetQualityLevel() => _level;

		public static void SetQualityLevel(int index) => SetQualityLevel(index, true);

		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => _level = Mathf.Clamp(index, 0, names.Length - 1);

		public static int vSyncCount { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		/// <summary>
		/// These draw calls do nothing here, whereas Unity draws gizmos in the Scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
