// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData (not the real engine).
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		private readonly EventSystem _eventSystem;

		public BaseEventData(EventSystem eventSystem)
		{
			_eventSystem = eventSystem;
		}

		public bool used { get; private set; }

		public GameObject selectedObject
		{
			// Gives null with no event system; Unity would throw.
			get => _eventSystem == null ? null : _eventSystem.currentSelectedGameObject;
			set => _eventSystem?.SetSelectedGameObject(value);
		}

		public void Use()
		{
			used = true;
		}

		public void Reset()
		{
			used = false;
		}
	}
}
