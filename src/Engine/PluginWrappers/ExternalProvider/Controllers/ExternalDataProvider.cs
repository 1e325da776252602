/*
 * Loads strings through an IExternalDataLoader and stores each successful result in an
 * IExternalStringStorage, so the last good copy can be read later without loading.
 */
using System;
using Engine.PluginWrappers.ExternalProvider.Interfaces;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
	public class ExternalDataProvider : IExternalDataProvider
	{
		#region Private fields

		private readonly IExternalDataLoader _dataLoader;
		private readonly IExternalStringStorage _stringStorage;

		#endregion

		#region Public constructors

		public ExternalDataProvider(IExternalDataLoader dataLoader, IExternalStringStorage stringStorage)
		{
			_dataLoader = dataLoader;
			_stringStorage = stringStorage;
		}

		#endregion

		#region IExternalDataProvider

		public void GetString(string fileId, Action<bool, string> onLoaded)
		{
			_dataLoader.LoadString(fileId, (success, data) =>
			{
				// On failure the cache is left alone, so GetStringFromCache still returns any
				// earlier copy, while the callback gets null data.
				if (success)
					_stringStorage.Set(fileId, data);

				onLoaded?.Invoke(success, success ? data : null);
			});
		}

		public string GetStringFromCache(string fileId)
		{
			// Returns null when nothing has been cached for the id.
			return _stringStorage.Has(fileId) ? _stringStorage.Get(fileId) : null;
		}

		#endregion
	}
}
