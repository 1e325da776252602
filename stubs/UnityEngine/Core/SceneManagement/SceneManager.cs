// Stand-in for Unity's UnityEngine.SceneManagement.SceneManager (not the real engine): loading replaces the active scene's objects with an empty scene on a later frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		#region Private fields

		internal const string FirstSceneName = "infrastructures";

		private static readonly List<string> _buildNames = new List<string>();
		private static readonly List<SceneData> _loaded = new List<SceneData>();
		private static readonly Queue<SceneLoadOperation> _queue = new Queue<SceneLoadOperation>();
		private static readonly SceneData _dontDestroyOnLoad = new SceneData("DontDestroyOnLoad", -1) { IsLoaded = true };
		private static SceneData _active;

		#endregion

		static SceneManager() => Reset();

		#region Events

		public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

		public static event UnityAction<Scene> sceneUnloaded;

		public static event UnityAction<Scene, Scene> activeSceneChanged;

		#endregion

		#region Public API

		public static int sceneCount => _loaded.Count;

		public static int sceneCountInBuildSettings => _buildNames.Count;

		public static Scene GetActiveScene() => new Scene(_active);

		public static Scene GetSceneAt(int index) => new Scene(_loaded[index]);

		public static Scene GetSceneByName(string name) => new Scene(_loaded.FirstOrDefault(s => s.Name == name));

		public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);

		public static void LoadScene(int sceneBuildIndex) => LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single);

		public static void LoadScene(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, mode, true);

		public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single);

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => Enqueue(sceneName, mode, false);

		#endregion

		#region Internal API

		internal static SceneData ActiveSceneData => _active;

		internal static void Reset()
		{
			_queue.Clear();
			_loaded.Clear();
			_buildNames.Clear();
			_active = new SceneData(FirstSceneName, IndexOf(FirstSceneName)) { IsLoaded = true };
			_loaded.Add(_active);
			sceneLoaded = null;
			sceneUnloaded = null;
			activeSceneChanged = null;
		}

		internal static void MoveToDontDestroyOnLoad(GameObject root) => MoveHierarchy(root, _dontDestroyOnLoad);

		internal static void MoveHierarchy(GameObject root, SceneData scene)
		{
			foreach (Transform t in root.transform.SelfAndDescendants())
				t.gameObject.SceneData = scene;
		}

		private static SceneLoadOperation Enqueue(string sceneName, LoadSceneMode mode, bool immediate)
		{
			var operation = new SceneLoadOperation(sceneName, mode, immediate);
			_queue.Enqueue(operation);
			return operation;
		}

		/// <summary>
		/// Any name not yet listed is appended, so every loaded name gets a build index and counts
		/// in sceneCountInBuildSettings, while Unity refuses to load a scene missing from the build
		/// settings and logs an error.
		/// </summary>
		private static int IndexOf(string name)
		{
			int index = _buildNames.IndexOf(name);
			if (index >= 0)
				return index;
			_buildNames.Add(name);
			return _buildNames.Count - 1;
		}

		/// <summary>
		/// An unknown build index loads an empty scene named after the number, while Unity logs an
		/// error and loads nothing.
		/// </summary>
		private static string NameOf(int buildIndex) => buildIndex >= 0 && buildIndex < _buildNames.Count ? _buildNames[buildIndex] : "Scene" + buildIndex;

		private static void PerformLoad(string name, LoadSceneMode mode)
		{
			SceneData previous = _active;
			var scene = new SceneData(name, IndexOf(name));
			if (mode == LoadSceneMode.Single)
			{
				foreach (SceneData old in _loaded.ToArray())
				{
					foreach (GameObject root in new Scene(old).GetRootGameObjects())
						EngineLoop.DestroyNow(root);
					old.IsLoaded = false;
					Raise(sceneUnloaded, handler => handler(new Scene(old)));
				}
				_loaded.Clear();
				_active = scene;
			}
			scene.IsLoaded = true;
			_loaded.Add(scene);
			if (previous != _active)
				Raise(activeSceneChanged, handler => handler(new Scene(previous), new Scene(_active)));
			Raise(sceneLoaded, handler => handler(new Scene(scene), mode));
		}

		private static void Raise<T>(T handlers, Action<T> invoke) where T : Delegate
		{
			if (handlers == null)
				return;
			foreach (T handler in handlers.GetInvocationList().Cast<T>())
			{
				try
				{
					invoke(handler);
				}
				catch (Exception exception)
				{
					Debug.LogException(exception);
				}
			}
		}

		#endregion

		private sealed class SceneLoadOperation : AsyncOperation
		{
			private readonly string _name;
			private readonly LoadSceneMode _mode;
			private readonly bool _immediate;

			public SceneLoadOperation(string name, LoadSceneMode mode, bool immediate)
			{
				_name = name;
				_mode = mode;
				_immediate = immediate;
			}

			protected internal override void Step()
			{
				if (_queue.Count == 0 || _queue.Peek() != this)
					return;
				if (!_immediate && progress < 0.9f)
				{
					progress = Math.Min(0.9f, progress + 0.45f);
					return;
				}
				if (!_immediate && !allowSceneActivation)
					return;
				_queue.Dequeue();
				PerformLoad(_name, _mode);
				Finish();
			}
		}
	}
}
