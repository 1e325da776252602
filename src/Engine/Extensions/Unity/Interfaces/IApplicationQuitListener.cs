/*
 * Receiver of the application-quit notification.
 */
namespace Engine.Extensions.Unity.Interfaces
{
	public interface IApplicationQuitListener
	{
		#region Methods

		void OnApplicationQuit();

		#endregion
	}
}
