/*
 * State machine with callback transitions, a start state, advancing, and current-state reads.
 */
using System;

namespace Engine.Extensions.Fsm.Interfaces
{
	public interface IFsmController<T>
		where T : struct
	{
		#region Methods

		void AddTransition(T from, T to, Action onTransition);

		void Initialize(T state);

		void Advance(T state);

		T GetCurrentState();

		#endregion
	}
}
