/*
 * In-memory texture cache keyed by file id; nothing is persisted, so entries last only as long as
 * this instance.
 */
using System.Collections.Generic;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using UnityEngine;

namespace Engine.PluginWrappers.ExternalProvider.Controllers
{
	public class ExternalTextureStorage : IExternalTextureStorage
	{
		#region Private fields

		private readonly IDictionary<string, Texture2D> _textures = new Dictionary<string, Texture2D>();

		#endregion

		#region IExternalTextureStorage

		public Texture2D Get(string fileId)
		{
			// A missing id gives null rather than throwing.
			return _textures.TryGetValue(fileId, out var texture) ? texture : null;
		}

		public void Set(string fileId, Texture2D texture)
		{
			// Indexer assignment replaces any texture already stored for the id.
			_textures[fileId] = texture;
		}

		#endregion
	}
}
