/*
 * Base for an application infrastructure object that passes the per-frame update, pause and quit
 * notifications to an event mediator it creates itself. On Dispose it stops the Unity API's
 * coroutines and then disposes that mediator. Subclasses supply Initialization and may override
 * the forwarding methods, calling the base to keep the mediator informed.
 */
using Engine.Infrastructure.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Controllers;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;

namespace Engine.Infrastructure
{
	public abstract class InfrastructureTemplate : IInfrastructure

	{
		#region Protected fields

		protected readonly IUnityAPI UnityApi;
		protected readonly IUnityEventMediator UnityEventMediator;

		#endregion

		#region Protected constructors

		protected InfrastructureTemplate(IUnityAPI unityApi)
		{
			UnityApi = unityApi;
			UnityEventMediator = new UnityEventMediator();
		}

		#endregion

		#region IInfrastructure impl

		public abstract void Initialization();

		public virtual void CustomUpdate(float deltaTime)
		{
			if (UnityEventMediator == null)
				return;

			UnityEventMediator.CustomUpdate(deltaTime);
		}

		public virtual void OnApplicationPause(bool pauseStatus)
		{
			if (UnityEventMediator == null)
				return;

			UnityEventMediator.OnApplicationPause(pauseStatus);
		}

		public virtual void OnApplicationQuit()
		{
			if (UnityEventMediator == null)
				return;

			UnityEventMediator.OnApplicationQuit();
		}

		public virtual void Dispose()
		{
			// Coroutines are stopped before the mediator check, so this step runs even when that
			// check returns early.
			UnityApi.StopAllCoroutines();

			if (UnityEventMediator == null)
				return;

			UnityEventMediator.Dispose();
		}

		#endregion
	}
}
