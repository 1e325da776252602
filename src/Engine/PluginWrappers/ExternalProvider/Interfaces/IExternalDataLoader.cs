/*
 * Loads a remote string by file id and reports success and text to a callback.
 */
using System;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
	public interface IExternalDataLoader
	{
		void LoadString(string fileId, Action<bool, string> onLoaded);
	}
}
