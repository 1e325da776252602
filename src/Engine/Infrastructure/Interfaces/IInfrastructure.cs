/*
 * Disposable service lifecycle: one-off initialization, an update taking a time delta, and app
 * pause and quit hooks.
 */
using System;

namespace Engine.Infrastructure.Interfaces
{
	public interface IInfrastructure : IDisposable
	{
		#region Methods

		void Initialization();

		void CustomUpdate(float deltaTime);

		void OnApplicationPause(bool pauseStatus);

		void OnApplicationQuit();

		#endregion
	}
}
