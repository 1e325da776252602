// Stand-in for QuickPool's PoolsManager (not the real library): pools instances of Resources prefabs by prefab name.
using System.Collections.Generic;
using UnityEngine;

namespace QuickPool
{
	public static class PoolsManager
	{
		#region Private fields

		private static readonly Dictionary<string, Stack<GameObject>> Despawned = new Dictionary<string, Stack<GameObject>>();
		private static readonly HashSet<GameObject> DespawnedSet = new HashSet<GameObject>();

		#endregion

		#region Public methods

		public static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation)
		{
			if (Despawned.TryGetValue(prefabName, out var stack))
			{
				while (stack.Count > 0)
				{
					var pooled = stack.Pop();
					DespawnedSet.Remove(pooled);

					if (pooled == null)
						continue;

					pooled.transform.position = position;
					pooled.transform.rotation = rotation;
					pooled.SetActive(true);
					return pooled;
				}
			}

			var prefab = Resources.Load<GameObject>(prefabName);

			if (prefab == null)
			{
				Debug.LogError($"QuickPool: no prefab named '{prefabName}'.");
				return null;
			}

			var instance = Object.Instantiate(prefab, position, rotation);
			instance.name = prefabName;
			return instance;
		}

		public static void Despawn(GameObject gameObject)
		{
			if (gameObject == null || DespawnedSet.Contains(gameObject))
				return;

			gameObject.SetActive(false);

			if (!Despawned.TryGetValue(gameObject.name, out var stack))
			{
				stack = new Stack<GameObject>();
				Despawned.Add(gameObject.name, stack);
			}

			stack.Push(gameObject);
			DespawnedSet.Add(gameObject);
		}

		#endregion
	}
}
