/*
 * Fans out update, pause and quit calls to registered listeners. Register takes any object and
 * adds it, at most once per list, to each list whose interface it implements; UnRegister removes
 * it from each. Each broadcast walks a snapshot, so listeners added mid-pass wait for the next
 * pass, and the Contains check skips any removed during the pass. OnUpdate fires after all
 * updatables.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;

namespace Engine.Extensions.Unity.UnityEventMediator.Controllers
{
	public class UnityEventMediator : IUnityEventMediator
	{
		#region Private fields

		private readonly List<IUpdatable> _updatables = new List<IUpdatable>();
		private readonly List<IApplicationPauseListener> _pauseListeners = new List<IApplicationPauseListener>();
		private readonly List<IApplicationQuitListener> _quitListeners = new List<IApplicationQuitListener>();

		#endregion

		#region IUnityEventMediator impl

		public event Action<float> OnUpdate;

		public void Register(object listener)
		{
			// An object that implements none of the three interfaces is ignored without notice.
			AddTo(_updatables, listener);
			AddTo(_pauseListeners, listener);
			AddTo(_quitListeners, listener);
		}

		public void UnRegister(object listener)
		{
			if (listener is IUpdatable updatable)
				_updatables.Remove(updatable);

			if (listener is IApplicationPauseListener pauseListener)
				_pauseListeners.Remove(pauseListener);

			if (listener is IApplicationQuitListener quitListener)
				_quitListeners.Remove(quitListener);
		}

		public void CustomUpdate(float deltaTime)
		{
			foreach (var updatable in _updatables.ToArray())
			{
				if (_updatables.Contains(updatable))
					updatable.CustomUpdate(deltaTime);
			}

			OnUpdate?.Invoke(deltaTime);
		}

		public void OnApplicationPause(bool pauseStatus)
		{
			foreach (var listener in _pauseListeners.ToArray())
			{
				if (_pauseListeners.Contains(listener))
					listener.OnApplicationPause(pauseStatus);
			}
		}

		public void OnApplicationQuit()
		{
			foreach (var listener in _quitListeners.ToArray())
			{
				if (_quitListeners.Contains(listener))
					listener.OnApplicationQuit();
			}
		}

		public void Dispose()
		{
			_updatables.Clear();
			_pauseListeners.Clear();
			_quitListeners.Clear();
			// Subscribers to OnUpdate are dropped as well, but the mediator stays usable and new
			// listeners can still register.
			OnUpdate = null;
		}

		#endregion

		#region Private methods

		private static void AddTo<TListener>(List<TListener> listeners, object listener)
		{
			if (listener is TListener typedListener && !listeners.Contains(typedListener))
				listeners.Add(typedListener);
		}

		#endregion
	}
}
