// Stand-in for Unity's UnityEngine.Debug (not the real engine): messages go to Application.logMessageReceived, nowhere else.
using System;
using System.Diagnostics;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// Always true in this stub, while Unity gives true only in the Editor or a development
		/// build.
		/// </summary>
		public static bool isDebugBuild => true;

		public static void Log(object message) => Write(LogType.Log, message);

		public static void Log(object message, Object context) => Write(LogType.Log, message);

		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

		public static void LogWarning(object message) => Write(LogType.Warning, message);

		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);

		public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));

		public static void LogError(object message) => Write(LogType.Error, message);

		public static void LogError(object message, Object context) => Write(LogType.Error, message);

		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));

		public static void LogException(Exception exception) => LogException(exception, null);

		public static void LogException(Exception exception, Object context)
		{
			Application.RaiseLog($"{exception.GetType().Name}: {exception.Message}", exception.StackTrace ?? string.Empty, LogType.Exception);
		}

		public static void Assert(bool condition, object message = null)
		{
			if (!condition)
				Write(LogType.Assert, message ?? "Assertion failed");
		}

		/// <summary>
		/// Draws nothing here, while Unity draws the line in the Editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true)
		{
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true)
		{
		}

		private static void Write(LogType type, object message)
		{
			if (!Application.HasLogListeners)
				return;
			Application.RaiseLog(message?.ToString() ?? "Null", new StackTrace(2, false).ToString(), type);
		}
	}
}
