/*
 * Maps each config type to a file id given in Initialization and forwards string requests,
 * asynchronous or cached, to the external data provider under that id.
 */
using System;
using System.Collections.Generic;
using Engine.PluginWrappers.ExternalProvider.Enums;
using Engine.PluginWrappers.ExternalProvider.Interfaces;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
	public class ExternalConfigProvider : IExternalConfigProvider
	{
		#region Private fields

		private readonly IExternalDataProvider _externalDataProvider;
		private Dictionary<EConfigType, string> _fileIds;

		#endregion

		#region Public constructors

		public ExternalConfigProvider(IExternalDataProvider externalDataProvider)
		{
			_externalDataProvider = externalDataProvider;
		}

		#endregion

		#region IExternalConfigProvider

		public void Initialization(Dictionary<EConfigType, string> fileIds)
		{
			_fileIds = fileIds;
		}

		public void GetString(EConfigType configType, Action<bool, string> onLoaded)
		{
			// Initialization must run first, and a config type missing from the map makes the
			// dictionary indexer throw KeyNotFoundException.
			var fileId = _fileIds[configType];
			_externalDataProvider.GetString(fileId, onLoaded);
		}

		public string GetStringFromCache(EConfigType configType)
		{
			var fileId = _fileIds[configType];
			return _externalDataProvider.GetStringFromCache(fileId);
		}

		#endregion
	}
}
