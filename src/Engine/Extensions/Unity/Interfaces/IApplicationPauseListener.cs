/*
 * Receiver of application pause and resume notifications.
 */
namespace Engine.Extensions.Unity.Interfaces
{
	public interface IApplicationPauseListener
	{
		#region Methods

		void OnApplicationPause(bool pauseStatus);

		#endregion
	}
}
