// Stand-in for Unity's UnityEngine.Input (not the real engine): plain state that the host or a test sets through the Set* methods.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
		private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();
		private static Touch[] _touches = new Touch[0];

		#region Reading

		public static Touch[] touches => (Touch[])_touches.Clone();

		public static int touchCount => _touches.Length;

		/// <summary>
		/// Always true here, while Unity reports whether the device supports touch.
		/// </summary>
		public static bool touchSupported => true;

		public static bool multiTouchEnabled { get; set; } = true;

		public static Vector3 mousePosition { get; set; }

		public static Vector3 acceleration { get; set; }

		public static bool anyKey => _keys.Count > 0;

		public static bool anyKeyDown => _keysDown.Count > 0;

		public static Touch GetTouch(int index) => _touches[index];

		public static bool GetKey(KeyCode key) => _keys.Contains(key);

		public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

		public static bool GetKeyUp(KeyCode key) => _keysUp.Contains(key);

		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);

		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

		public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

		/// <summary>
		/// An axis that was never set reads as 0 here, while Unity throws for an axis name missing
		/// from the Input Manager.
		/// </summary>
		public static float GetAxis(string axisName) => _axes.TryGetValue(axisName, out float value) ? value : 0f;

		/// <summary>
		/// Returns the same value as GetAxis, while Unity's raw read skips smoothing.
		/// </summary>
		public static float GetAxisRaw(string axisName) => GetAxis(axisName);

		public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;

		#endregion

		#region Setting (stand-in API)

		public static void SetTouches(params Touch[] touches) => _touches = touches?.ToArray() ?? new Touch[0];

		public static void SetAxis(string axisName, float value) => _axes[axisName] = value;

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (pressed && _keys.Add(key))
				_keysDown.Add(key);
			else if (!pressed && _keys.Remove(key))
				_keysUp.Add(key);
		}

		public static void SetMouseButton(int button, bool pressed) => SetKey(KeyCode.Mouse0 + button, pressed);

		internal static void EndFrame()
		{
			_keysDown.Clear();
			_keysUp.Clear();
		}

		internal static void Reset()
		{
			_keys.Clear();
			EndFrame();
			_axes.Clear();
			_touches = new Touch[0];
			mousePosition = Vector3.zero;
			acceleration = Vector3.zero;
		}

		#endregion
	}
}
