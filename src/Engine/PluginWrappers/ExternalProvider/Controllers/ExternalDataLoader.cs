/*
 * Adapter that passes each string load by file id, with the same callback, straight to the
 * RemoteDataSdk loader.
 */
using System;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using RemoteDataSdk;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
	public class ExternalDataLoader : IExternalDataLoader
	{
		#region IExternalDataLoader

		public void LoadString(string fileId, Action<bool, string> onLoaded)
		{
			RemoteDataStandIn.LoadString(fileId, onLoaded);
		}

		#endregion
	}
}
