/*
 * Get and Set for Texture2D values keyed by file id.
 */
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
	public interface IExternalTextureStorage
	{
		Texture2D Get(string fileId);
		void Set(string fileId, Texture2D texture);
	}
}
