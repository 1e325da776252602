// Stand-in for Unity's UnityEngine.Behaviour (not the real engine).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		private bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				(this as MonoBehaviour)?.RefreshState();
			}
		}

		public bool isActiveAndEnabled => _enabled && gameObject != null && gameObject.activeInHierarchy;
	}
}
