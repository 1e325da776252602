// Stand-in for Unity's UnityEngine.Application (not the real engine): the log event, quitting and the program's folders.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Application
	{
		private static string _persistentDataPath;

		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		public static event LogCallback logMessageReceived;

		public static event Action quitting;

		public static bool isPlaying => true;

		public static bool isEditor => false;

		public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;

		public static bool isFocused { get; private set; } = true;

		public static RuntimePlatform platform { get; } =
			RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? RuntimePlatform.WindowsPlayer :
			RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

		public static string version => "1.0";

		public static string productName => "GameCore";

		public static string companyName => "DefaultCompany";

		public static string identifier => "com.DefaultCompany.GameCore";

		public static string unityVersion => "2019.4.0f1";

		/// <summary>
		/// Fixed to English, unlike Unity, which reports the operating system's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;

		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; }

		public static string dataPath => AppContext.BaseDirectory;

		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

		public static string temporaryCachePath => Path.GetTempPath();

		public static string persistentDataPath
		{
			get
			{
				if (_persistentDataPath == null)
				{
					_persistentDataPath = Path.Combine(Path.GetTempPath(), "GameCore-persistent-" + Environment.ProcessId);
					Directory.CreateDirectory(_persistentDataPath);
				}
				return _persistentDataPath;
			}
		}

		public static void Quit()
		{
			if (EngineLoop.QuitRequested)
				return;
			quitting?.Invoke();
			EngineLoop.RequestQuit();
		}

		/// <summary>
		/// The exit code is ignored here, while Unity uses it as the process exit code.
		/// </summary>
		public static void Quit(int exitCode) => Quit();

		/// <summary>
		/// Only logs the URL, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

		internal static bool HasLogListeners => logMessageReceived != null;

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handlers = logMessageReceived;
			if (handlers == null)
				return;
			foreach (LogCallback handler in handlers.GetInvocationList())
			{
				try
				{
					handler(condition, stackTrace, type);
				}
				catch (Exception)
				{
				}
			}
		}

		internal static void Reset()
		{
			logMessageReceived = null;
			quitting = null;
			isFocused = true;
		}
	}
}
