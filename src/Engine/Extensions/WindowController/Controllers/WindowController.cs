/*
 * Keeps windows by enum key and tracks which are open. ShowWindow warns on unknown keys and
 * ignores keys already open. CloseAllWindows closes each open window once, clearing the open list
 * before closing.
 */
using System.Collections.Generic;
using Engine.Extensions.WindowController.Interfaces;
using UnityEngine;

namespace Engine.Extensions.WindowController.Controllers
{
	public class WindowController<T> : IWindowController<T>
		where T : struct
	{
		#region Private fields

		private readonly Dictionary<T, IWindow> _windows = new Dictionary<T, IWindow>();
		private readonly List<T> _openedWindows = new List<T>();

		#endregion

		#region IWindowController impl

		public void AddWindow(T windowType, IWindow window)
		{
			_windows[windowType] = window;
		}

		public void ShowWindow(T windowType)
		{
			if (!_windows.TryGetValue(windowType, out var window))
			{
				Debug.LogWarning($"Warning. Window for windowType: {windowType} - not added.");
				return;
			}

			if (_openedWindows.Contains(windowType))
				return;

			_openedWindows.Add(windowType);
			window.Show();
		}

		public void CloseAllWindows()
		{
			var openedWindows = _openedWindows.ToArray();
			// Clearing before the loop means a Close that reopens a window leaves that window
			// tracked as open again.
			_openedWindows.Clear();

			foreach (var windowType in openedWindows)
				_windows[windowType].Close();
		}

		#endregion
	}
}
