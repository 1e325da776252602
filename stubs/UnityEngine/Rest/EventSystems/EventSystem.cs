// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (not the real engine): tracks the selected object.
namespace UnityEngine.EventSystems
{
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		public GameObject currentSelectedGameObject { get; private set; }

		public void SetSelectedGameObject(GameObject selected)
		{
			currentSelectedGameObject = selected;
		}

		protected virtual void OnEnable()
		{
			if (current == null)
				current = this;
		}

		protected virtual void OnDisable()
		{
			if (current == this)
				current = null;
		}
	}
}
