using System;
using Engine.PluginWrappers.ExternalProvider.Interfaces;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
	public class ExternalDataLoader : IExternalDataLoader
	{
		#region IExternalDataLoader

		// The game has no remote data server, so every remote file answers as not available.
		public void LoadString(string fileId, Action<bool, string> onLoaded)
		{
			onLoaded?.Invoke(false, null);
		}

		#endregion
	}
}
