/*
 * Single receiver of engine update, pause and quit calls that relays them to registered objects
 * and to OnUpdate subscribers.
 */
using System;
using Engine.Extensions.Unity.Interfaces;

namespace Engine.Extensions.Unity.UnityEventMediator.Interfaces
{
	public interface IUnityEventMediator : IUpdatable, IApplicationPauseListener, IApplicationQuitListener, IDisposable
	{
		#region Events

		event Action<float> OnUpdate;

		#endregion

		#region Methods

		void Register(object listener);

		void UnRegister(object listener);

		#endregion
	}
}
