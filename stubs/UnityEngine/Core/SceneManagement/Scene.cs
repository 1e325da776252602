// Stand-in for Unity's UnityEngine.SceneManagement.Scene and LoadSceneMode (not the real engine): a scene is a name plus the objects created while it is active.
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	public struct Scene
	{
		private readonly SceneData _data;

		internal Scene(SceneData data) => _data = data;

		public string name => _data?.Name;

		public int buildIndex => _data?.BuildIndex ?? -1;

		public bool isLoaded => _data != null && _data.IsLoaded;

		public int handle => _data?.Handle ?? 0;

		/// <summary>
		/// The path is built from the name under a fixed folder in this stub, while Unity returns
		/// the scene asset's real path.
		/// </summary>
		public string path => _data == null ? string.Empty : $"Assets/Scenes/{_data.Name}.unity";

		public int rootCount => GetRootGameObjects().Length;

		public bool IsValid() => _data != null;

		public GameObject[] GetRootGameObjects()
		{
			SceneData data = _data;
			return EngineLoop.GameObjects.Where(go => !go.Destroyed && go.SceneData == data && go.transform.parent == null).ToArray();
		}

		public static bool operator ==(Scene lhs, Scene rhs) => lhs._data == rhs._data;

		public static bool operator !=(Scene lhs, Scene rhs) => lhs._data != rhs._data;

		public override bool Equals(object other) => other is Scene scene && scene._data == _data;

		public override int GetHashCode() => handle;
	}

	internal sealed class SceneData
	{
		private static int _nextHandle;

		public SceneData(string name, int buildIndex)
		{
			Name = name;
			BuildIndex = buildIndex;
			Handle = ++_nextHandle;
		}

		public string Name { get; }
		public int BuildIndex { get; }
		public int Handle { get; }
		public bool IsLoaded { get; set; }
	}
}
