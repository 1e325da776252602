/*
 * Per-frame state machine: each state maps to one update action, and CustomUpdate runs the current
 * state's action with the frame's delta time. Advance switches with no checks and no enter or exit
 * steps, and a state with no action does nothing.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.SimpleFsm.Interfaces;

namespace Engine.Extensions.SimpleFsm.Controllers
{
	public class SimpleFsm<T> : ISimpleFsm<T>
		where T : struct
	{
		#region Private fields

		private readonly Dictionary<T, Action<float>> _states = new Dictionary<T, Action<float>>();

		#endregion

		#region Public constructors

		public SimpleFsm(T initialState)
		{
			CurrentState = initialState;
		}

		#endregion

		#region ISimpleFsm impl

		public T CurrentState { get; private set; }

		public void AddState(T state, Action<float> stateLogic)
		{
			_states[state] = stateLogic;
		}

		public void Advance(T state)
		{
			CurrentState = state;
		}

		public void CustomUpdate(float deltaTime)
		{
			if (_states.TryGetValue(CurrentState, out var stateLogic))
				stateLogic?.Invoke(deltaTime);
		}

		#endregion
	}
}
