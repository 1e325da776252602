/*
 * Contract for a window that can be shown and closed.
 */
namespace Engine.Extensions.WindowController.Interfaces
{
	public interface IWindow
	{
		#region Methods

		void Show();

		void Close();

		#endregion
	}
}
