/*
 * State machine that exposes its current state and switches by key.
 */
namespace Engine.Extensions.TemplateFSM.Interfaces
{
	public interface IControllerFSM<T>
		where T : struct
	{
		#region Properties

		T CurrentState { get; }

		#endregion

		#region Methods

		void Switch(T state);

		#endregion
	}
}
