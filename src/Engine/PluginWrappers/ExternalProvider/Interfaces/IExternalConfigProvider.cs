/*
 * Initialization takes a map from config kind to file id; GetString loads a config's text through
 * a callback, and GetStringFromCache reads it without loading.
 */
using System;
using System.Collections.Generic;
using Engine.PluginWrappers.ExternalProvider.Enums;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
	public interface IExternalConfigProvider
	{
		void Initialization(Dictionary<EConfigType, string> fileIds);
		void GetString(EConfigType configType, Action<bool, string> onLoaded);
		string GetStringFromCache(EConfigType configType);
	}
}
