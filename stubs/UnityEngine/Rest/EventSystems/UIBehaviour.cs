// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour (not the real engine).
namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive()
		{
			return isActiveAndEnabled;
		}
	}
}
