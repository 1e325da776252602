/*
 * Keeps a registry of windows keyed by a struct type value and tracks which of them are open, so
 * each window is shown at most once until CloseAllWindows closes every open one and resets the
 * tracking. A window must be added with AddWindow before ShowWindow can open it.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.WindowController.Interfaces;

namespace Engine.Extensions.WindowController.Controllers
{
	public class WindowControllerAdvanced<TWindowType> : IWindowController<TWindowType>
		where TWindowType : struct
	{
		#region Private fields

		private readonly IDictionary<TWindowType, IWindow> _windows;
		/// <summary>
		/// Holds the open window types in the order they were shown, and CloseAllWindows closes
		/// them in that same order.
		/// </summary>
		private readonly IList<TWindowType> _openedWindows;

		#endregion

		#region Public constructors

		public WindowControllerAdvanced()
		{
			_windows = new Dictionary<TWindowType, IWindow>();
			_openedWindows = new List<TWindowType>();
		}

		#endregion

		#region Public api
		
		public void AddWindow(TWindowType windowType, IWindow window)
		{
			if (_windows.ContainsKey(windowType))
				throw new Exception($"Error. Window, for windowType: {windowType} already exists");

			_windows[windowType] = window;
		}

		public void ShowWindow(TWindowType windowType)
		{
			if (!_windows.ContainsKey(windowType))
				throw new Exception($"Error. Window, for windowType: {windowType} - not exists");

			if (!_openedWindows.Contains(windowType))
			{
				_openedWindows.Add(windowType);
				_windows[windowType].Show();
			}
		}

		public void CloseAllWindows()
		{
			foreach (var windowsType in _openedWindows)
			{
				_windows[windowsType].Close();
			}

			_openedWindows.Clear();
		}

		#endregion
	}
}
