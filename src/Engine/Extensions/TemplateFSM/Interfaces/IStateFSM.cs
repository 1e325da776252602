/*
 * A state told its machine, and notified on entry and exit.
 */
namespace Engine.Extensions.TemplateFSM.Interfaces
{
	public interface IStateFSM<T>
		where T : struct
	{
		#region Methods

		void Initialize(IControllerFSM<T> controllerFSM);

		void OnEnter(T pastState);

		void OnExit(T nextState);

		#endregion
	}
}
