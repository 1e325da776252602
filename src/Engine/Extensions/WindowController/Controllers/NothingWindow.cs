using Engine.Extensions.WindowController.Interfaces;

namespace Engine.Extensions.WindowController.Controllers
{
	public class NothingWindow : IWindow
	{
		#region IWindow impl

		// The "no window" state: there is nothing to show or to close.
		public void Show()
		{
		}

		/// <summary>
		/// Kept empty too, so it can be registered like any window and closed by CloseAllWindows.
		/// </summary>
		public void Close()
		{
		}

		#endregion
	}
}
