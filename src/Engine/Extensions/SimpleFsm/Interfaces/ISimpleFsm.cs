/*
 * Updatable state machine in which each state is a per-frame action taking delta time.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.SimpleFsm.Interfaces
{
	public interface ISimpleFsm<T> : IUpdatable
		where T : struct
	{
		#region Properties

		T CurrentState { get; }

		#endregion

		#region Methods

		void AddState(T state, Action<float> stateLogic);

		void Advance(T state);

		#endregion
	}
}
