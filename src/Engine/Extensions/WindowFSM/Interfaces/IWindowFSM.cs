/*
 * Disposable window state machine over struct keys: Initialize takes a starting key, Advance takes
 * the next one, and OnChangeWindow raises a key.
 */
using System;

namespace Engine.Extensions.WindowFSM.Interfaces
{
	public interface IWindowFSM<T> : IDisposable
		where T : struct
	{
		#region Events

		event Action<T> OnChangeWindow;

		#endregion

		#region Methods

		void Initialize(T windowType);

		void Advance(T windowType);

		#endregion
	}
}
