/*
 * Windows are registered under a struct key, such as an enum, then shown by key or all closed
 * together.
 */
namespace Engine.Extensions.WindowController.Interfaces
{
	public interface IWindowController<T>
		where T : struct
	{
		#region Methods

		void AddWindow(T windowType, IWindow window);

		void ShowWindow(T windowType);

		void CloseAllWindows();

		#endregion
	}
}
