/*
 * Loads scenes named by the enum member's name, either at once through SceneManager or through a
 * coroutine started via IUnityAPI. The coroutine stores the AsyncOperation that IsLoading and
 * LoadingProgress read. Progress reports 1 when no load was started or once the load is done.
 * StopLoadScene stops the coroutine and drops the operation.
 */
using System.Collections;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Engine.Extensions.SceneNavigation.Controllers
{
	public class SceneNavigation<T> : ISceneNavigation<T>
		where T : struct
	{
		#region Private fields

		private readonly IUnityAPI _unityApi;

		private AsyncOperation _loadOperation;
		private IEnumerator _loadRoutine;

		#endregion

		#region Public constructors

		public SceneNavigation(IUnityAPI unityApi)
		{
			_unityApi = unityApi;
		}

		#endregion

		#region ISceneNavigation impl

		public bool IsLoading => _loadOperation != null && !_loadOperation.isDone;

		public float LoadingProgress
		{
			get
			{
				if (_loadOperation == null || _loadOperation.isDone)
					return 1f;

				return _loadOperation.progress;
			}
		}

		public void LoadScene(T scene)
		{
			StopLoadScene();
			SceneManager.LoadScene(scene.ToString());
		}

		public void LoadSceneAsync(T scene)
		{
			// A second async request while one is running is dropped with a warning, not queued.
			if (IsLoading)
			{
				Debug.LogWarning($"Scene {scene} is not loaded: another scene is loading.");
				return;
			}

			_loadRoutine = LoadSceneRoutine(scene.ToString());
			_unityApi.StartCoroutineDelegate(_loadRoutine);
		}

		public void StopLoadScene()
		{
			if (_loadRoutine != null)
				_unityApi.StopCoroutineDelegate(_loadRoutine);

			_loadRoutine = null;
			_loadOperation = null;
		}

		#endregion

		#region Private methods

		private IEnumerator LoadSceneRoutine(string sceneName)
		{
			_loadOperation = SceneManager.LoadSceneAsync(sceneName);

			while (_loadOperation != null && !_loadOperation.isDone)
				yield return null;

			// The finished operation is kept; being done, it makes IsLoading false and progress 1.
			_loadRoutine = null;
		}

		#endregion
	}
}
