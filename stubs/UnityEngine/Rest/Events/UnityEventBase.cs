// Stand-in for Unity's UnityEngine.Events.UnityEventBase (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public abstract class UnityEventBase
	{
		#region Private fields

		private readonly List<Delegate> _listeners = new List<Delegate>();

		#endregion

		#region Public methods

		public void RemoveAllListeners()
		{
			_listeners.Clear();
		}

		#endregion

		#region Protected methods

		protected void AddDelegate(Delegate call)
		{
			if (call != null)
				_listeners.Add(call);
		}

		protected void RemoveDelegate(Delegate call)
		{
			// Removes only the last match; Unity removes every listener matching target and
			// method.
			int index = _listeners.LastIndexOf(call);
			if (index >= 0)
				_listeners.RemoveAt(index);
		}

		protected IEnumerable<T> Listeners<T>() where T : Delegate
		{
			foreach (var listener in _listeners.ToArray())
				yield return (T)listener;
		}

		#endregion
	}
}
