// Stand-in for Unity's UnityEngine.Events.UnityEvent (not the real engine).
namespace UnityEngine.Events
{
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => AddDelegate(call);

		public void RemoveListener(UnityAction call) => RemoveDelegate(call);

		public void Invoke()
		{
			foreach (var listener in Listeners<UnityAction>())
				listener();
		}
	}
}
