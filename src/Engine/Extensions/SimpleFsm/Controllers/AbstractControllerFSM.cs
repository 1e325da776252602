/*
 * Base state machine whose states are IStateFSM objects registered by subclasses. The first Switch
 * only starts the machine in the given state and enters it with that same state as the past state.
 * Later switches call OnExit on the old state with the new one, then OnEnter on the new state with
 * the old one.
 */
using System.Collections.Generic;
using Engine.Extensions.TemplateFSM.Interfaces;
using UnityEngine;

namespace Engine.Extensions.SimpleFsm.Controllers
{
	public abstract class AbstractControllerFSM<T> : IControllerFSM<T>
		where T : struct
	{
		#region Protected fields

		protected readonly Dictionary<T, IStateFSM<T>> _stateCollections = new Dictionary<T, IStateFSM<T>>();

		#endregion

		#region Private fields

		private bool _isStarted;

		#endregion

		#region IControllerFSM impl

		public T CurrentState { get; private set; }

		public virtual void Switch(T state)
		{
			if (!_isStarted)
			{
				Start(state);
				return;
			}

			if (EqualityComparer<T>.Default.Equals(CurrentState, state))
				return;

			if (!_stateCollections.TryGetValue(state, out var nextState))
			{
				Debug.LogWarning($"Warning. State {state} - not added.");
				return;
			}

			var pastState = CurrentState;

			// The old state may have no object, as when the start state was never added, and then
			// exit is skipped.
			if (_stateCollections.TryGetValue(pastState, out var currentState))
				currentState.OnExit(state);

			CurrentState = state;
			nextState.OnEnter(pastState);
		}

		#endregion

		#region Protected methods

		protected virtual void AddState(T stateType, IStateFSM<T> state)
		{
			if (state == null)
				return;

			_stateCollections[stateType] = state;
		}

		protected virtual void Start(T state)
		{
			_isStarted = true;
			CurrentState = state;

			if (_stateCollections.TryGetValue(state, out var startState))
				startState.OnEnter(state);
		}

		#endregion
	}
}
