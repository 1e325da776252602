/*
 * Broadcasts every Advance to subscribed callbacks in subscription order, even when the new state
 * equals the old one.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.StateController.Interfaces;

namespace Engine.Extensions.StateController.Controllers
{
	public class StateController<T> : IStateController<T>
		where T : struct
	{
		#region Private fields

		private readonly List<Action<T>> _subscribers = new List<Action<T>>();

		private T _currentState;

		#endregion

		#region IStateController impl

		public void Advance(T state)
		{
			_currentState = state;

			// Iterates a copy, so callbacks that subscribe during a broadcast are not called until
			// the next one.
			foreach (var subscriber in _subscribers.ToArray())
				subscriber?.Invoke(_currentState);
		}

		public void Subscribe(Action<T> onStateChange)
		{
			if (onStateChange != null && !_subscribers.Contains(onStateChange))
				_subscribers.Add(onStateChange);
		}

		#endregion
	}
}
