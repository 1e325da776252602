// Stand-in for Unity's UnityEngine.Resources (not the real engine): text assets from <program folder>/Resources, blank placeholders for everything else.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] _textExtensions = { ".json", ".txt", ".bytes", ".xml", ".csv", ".yaml" };
		private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
		private static readonly Dictionary<(string, Type), Object> _assets = new Dictionary<(string, Type), Object>();

		internal static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path))
				return null;
			if (systemTypeInstance == typeof(TextAsset))
				return LoadText(path);
			if (systemTypeInstance == typeof(Object))
				return (Object)LoadText(path) ?? LoadPrefab(path);
			if (systemTypeInstance == typeof(GameObject))
				return LoadPrefab(path);
			if (typeof(Component).IsAssignableFrom(systemTypeInstance))
				return LoadPrefab(path).GetComponent(systemTypeInstance);
			if (systemTypeInstance.IsAbstract || !typeof(Object).IsAssignableFrom(systemTypeInstance))
				return null;
			if (!_assets.TryGetValue((path, systemTypeInstance), out Object asset) || asset == null)
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				asset.name = NameOf(path);
				_assets[(path, systemTypeInstance)] = asset;
			}
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(Root, path ?? string.Empty);
			if (!Directory.Exists(folder))
				return new T[0];
			string[] files = Directory.GetFiles(folder).Where(f => !f.EndsWith(".meta", StringComparison.Ordinal)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
			if (typeof(T) == typeof(TextAsset))
				return files.Where(f => _textExtensions.Contains(Path.GetExtension(f))).Select(f => new TextAsset(Path.GetFileNameWithoutExtension(f), File.ReadAllBytes(f))).Cast<T>().ToArray();
			if (typeof(T) == typeof(AudioClip))
				return files.Select(Path.GetFileNameWithoutExtension).Distinct().Select(n => new AudioClip { name = n }).Cast<T>().ToArray();
			// Other asset types give an empty array here, while Unity loads every asset of the
			// type found in the folder.
			return new T[0];
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var operation = new AsyncOperation();
			operation.Finish();
			return operation;
		}

		/// <summary>
		/// Does nothing here, while Unity frees the asset.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload)
		{
		}

		internal static void ClearCache()
		{
			foreach (GameObject prefab in _prefabs.Values)
				EngineLoop.DestroyNow(prefab);
			_prefabs.Clear();
			_assets.Clear();
		}

		private static TextAsset LoadText(string path)
		{
			foreach (string extension in _textExtensions)
			{
				string file = Path.Combine(Root, path + extension);
				if (File.Exists(file))
					return new TextAsset(NameOf(path), File.ReadAllBytes(file));
			}
			return null;
		}

		private static GameObject LoadPrefab(string path)
		{
			if (!_prefabs.TryGetValue(path, out GameObject prefab) || prefab == null)
			{
				_prefabs[path] = prefab = BlankContent.CreatePrefab(NameOf(path));
				EngineLoop.RaiseComponentAdded(prefab.transform);
			}
			return prefab;
		}

		private static string NameOf(string path) => path.TrimEnd('/').Split('/').Last();
	}
}
