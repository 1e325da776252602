// The Unity stand-in's host API (no Unity equivalent): the host advances frames, asks for pause/quit and resets the engine between boots.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineLoop
	{
		#region Engine state

		internal static readonly List<GameObject> GameObjects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> Operations = new List<AsyncOperation>();

		private static readonly List<(Object target, float time)> _destroyQueue = new List<(Object, float)>();

		#endregion

		#region Host API

		public static bool QuitRequested { get; private set; }

		public static int FrameCount => Time.frameCount;

		/// <summary>Raised for each component added, after its blank fields are filled, and for the transform of each blank Resources prefab: the host gives prefab content there.</summary>
		public static event Action<Component> ComponentAdded;

		public static void RunFrame(float deltaTime)
		{
			Time.Advance(deltaTime);

			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
			{
				if (!behaviour.Destroyed && behaviour.Awoken && !behaviour.Started && behaviour.isActiveAndEnabled)
					behaviour.CallStart();
			}

			// FixedUpdate and one physics step run once per frame here, whatever deltaTime is,
			// while Unity runs zero or more fixed steps per frame to keep pace with elapsed time.
			Broadcast("FixedUpdate");
			try
			{
				Physics.Simulate(Time.fixedDeltaTime);
			}
			catch (Exception exception)
			{
				Debug.LogException(exception);
			}
			Broadcast("Update");
			ResumeCoroutines(false);
			Broadcast("LateUpdate");

			foreach (AsyncOperation operation in Operations.ToArray())
			{
				try
				{
					if (!operation.isDone)
						operation.Step();
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
				}
			}
			Operations.RemoveAll(operation => operation.isDone);

			ResumeCoroutines(true);
			ProcessDestroyQueue();
			Input.EndFrame();
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (MonoBehaviour behaviour in LiveBehaviours())
				MessageCache.Call(behaviour, "OnApplicationPause", paused, 1);
		}

		public static void Reset()
		{
			foreach (GameObject go in GameObjects.Where(go => go.transform.parent == null).ToArray())
				DestroyNow(go);
			GameObjects.Clear();
			ComponentVersion++;
			Behaviours.Clear();
			Coroutines.Clear();
			Operations.Clear();
			_destroyQueue.Clear();
			SceneManager.Reset();
			Resources.ClearCache();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			QuitRequested = false;
		}

		#endregion

		#region Internal API

		internal static void RequestQuit()
		{
			if (QuitRequested)
				return;
			QuitRequested = true;
			foreach (MonoBehaviour behaviour in LiveBehaviours())
				MessageCache.Call(behaviour, "OnApplicationQuit");
		}

		internal static void RaiseComponentAdded(Component component) => ComponentAdded?.Invoke(component);

		// Changes whenever a component joins an object, so that lookups may cache what they found.
		internal static int ComponentVersion;

		internal static void QueueDestroy(Object target, float time) => _destroyQueue.Add((target, time));

		internal static void DestroyNow(Object target)
		{
			if (Object.IsNull(target))
				return;
			switch (target)
			{
				case GameObject go:
					DestroyGameObject(go);
					break;
				case Transform _:
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					break;
				case Component component:
					if (component is MonoBehaviour behaviour)
						Shutdown(behaviour);
					component.gameObject?.Components.Remove(component);
					component.Destroyed = true;
					Behaviours.Remove(component as MonoBehaviour);
					break;
				default:
					target.Destroyed = true;
					break;
			}
		}

		private static void DestroyGameObject(GameObject go)
		{
			List<Transform> hierarchy = go.transform.SelfAndDescendants().ToList();
			List<MonoBehaviour> behaviours = hierarchy.SelectMany(t => t.gameObject.Components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour behaviour in behaviours)
			{
				if (behaviour.OnEnableCalled)
				{
					behaviour.OnEnableCalled = false;
					MessageCache.Call(behaviour, "OnDisable");
				}
			}
			foreach (MonoBehaviour behaviour in behaviours)
				Shutdown(behaviour);
			go.transform.DetachFromParent();
			foreach (Transform t in hierarchy)
			{
				foreach (Component component in t.gameObject.Components)
					component.Destroyed = true;
				t.gameObject.Destroyed = true;
			}
			GameObjects.RemoveAll(g => g.Destroyed);
			Behaviours.RemoveAll(b => b.Destroyed);
		}

		private static void Shutdown(MonoBehaviour behaviour)
		{
			if (behaviour.Destroyed)
				return;
			if (behaviour.OnEnableCalled)
			{
				behaviour.OnEnableCalled = false;
				MessageCache.Call(behaviour, "OnDisable");
			}
			if (behaviour.Awoken)
				MessageCache.Call(behaviour, "OnDestroy");
			behaviour.StopAllCoroutines();
			behaviour.Destroyed = true;
		}

		private static void Broadcast(string message)
		{
			foreach (MonoBehaviour behaviour in Behaviours.ToArray())
			{
				if (!behaviour.Destroyed && behaviour.Started && behaviour.isActiveAndEnabled && MessageCache.Has(behaviour, message))
					MessageCache.Call(behaviour, message);
			}
		}

		private static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine coroutine in Coroutines.ToArray())
			{
				if (!coroutine.Done && (!endOfFrame || coroutine.WaitsForEndOfFrame))
					coroutine.Resume(endOfFrame);
			}
			Coroutines.RemoveAll(coroutine => coroutine.Done);
		}

		private static void ProcessDestroyQueue()
		{
			(Object target, float time)[] due = _destroyQueue.Where(entry => entry.time <= Time.time).ToArray();
			_destroyQueue.RemoveAll(entry => entry.time <= Time.time);
			foreach ((Object target, float _) in due)
				DestroyNow(target);
		}

		private static IEnumerable<MonoBehaviour> LiveBehaviours()
		{
			return Behaviours.ToArray().Where(b => !b.Destroyed && b.Awoken && b.gameObject.activeInHierarchy);
		}

		#endregion
	}
}
