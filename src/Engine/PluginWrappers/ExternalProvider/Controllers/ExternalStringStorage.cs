/*
 * Keeps external strings in Unity PlayerPrefs under prefixed keys and writes them to disk on every
 * Set.
 */
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
	public class ExternalStringStorage : IExternalStringStorage
	{
		#region Private fields

		/// <summary>
		/// Keeps these entries apart from other prefs: for example, file id abtests is stored under
		/// external.abtests.
		/// </summary>
		private const string KeyPrefix = "external.";

		#endregion

		#region IExternalStringStorage

		public bool Has(string fileId)
		{
			return PlayerPrefs.HasKey(KeyPrefix + fileId);
		}

		public string Get(string fileId)
		{
			return PlayerPrefs.GetString(KeyPrefix + fileId, null);
		}

		public void Set(string fileId, string value)
		{
			PlayerPrefs.SetString(KeyPrefix + fileId, value);
			PlayerPrefs.Save();
		}

		#endregion
	}
}
