/*
 * Sets the current state and lets callbacks subscribe to changes.
 */
using System;

namespace Engine.Extensions.StateController.Interfaces
{
	public interface IStateController<T>
		where T : struct
	{
		#region Methods

		void Advance(T state);

		void Subscribe(Action<T> onStateChange);

		#endregion
	}
}
