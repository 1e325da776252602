// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0, T1> (not the real engine).
namespace UnityEngine.Events
{
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => AddDelegate(call);

		public void RemoveListener(UnityAction<T0, T1> call) => RemoveDelegate(call);

		public void Invoke(T0 arg0, T1 arg1)
		{
			foreach (var listener in Listeners<UnityAction<T0, T1>>())
				listener(arg0, arg1);
		}
	}
}
