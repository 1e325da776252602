/*
 * Loads a string by file id through a callback, or reads a cached copy synchronously.
 */
using System;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
	public interface IExternalDataProvider
	{
		void GetString(string fileId, Action<bool, string> onLoaded);
		string GetStringFromCache(string fileId);
	}
}
