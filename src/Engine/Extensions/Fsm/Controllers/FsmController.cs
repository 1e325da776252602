/*
 * Finite state machine that moves only along registered (from, to) pairs, each pair running its
 * own callback when taken. Advance ignores a request for the current state, and it warns without
 * changing state on an unregistered pair.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Fsm.Interfaces;
using UnityEngine;

namespace Engine.Extensions.Fsm.Controllers
{
	public class FsmController<T> : IFsmController<T>
		where T : struct
	{
		#region Private fields

		private readonly Dictionary<(T From, T To), Action> _transitions = new Dictionary<(T From, T To), Action>();

		private T _currentState;

		#endregion

		#region IFsmController impl

		public void AddTransition(T from, T to, Action onTransition)
		{
			// Registering the same pair again replaces its callback.
			_transitions[(from, to)] = onTransition;
		}

		public void Initialize(T state)
		{
			_currentState = state;

			foreach (var transition in _transitions)
			{
				// Runs the callback of one transition into the start state, the first in
				// dictionary enumeration order, though no transition is taken; with none, only the
				// state is set.
				if (EqualityComparer<T>.Default.Equals(transition.Key.To, state))
				{
					transition.Value?.Invoke();
					break;
				}
			}
		}

		public void Advance(T state)
		{
			if (EqualityComparer<T>.Default.Equals(_currentState, state))
				return;

			if (!_transitions.TryGetValue((_currentState, state), out var onTransition))
			{
				Debug.LogWarning($"Warning. No transition from {_currentState} to {state}.");
				return;
			}

			_currentState = state;
			onTransition?.Invoke();
		}

		public T GetCurrentState()
		{
			return _currentState;
		}

		#endregion
	}
}
