/*
 * Loads assets from Unity Resources by path and type, logging an error and returning null when
 * nothing of that type is found.
 */
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using UnityEngine;

namespace Engine.Extensions.Unity.UnityResourceProviders.Controllers
{
	public class UnityResourceProvider : IUnityResourceProvider
	{
		#region IUnityResourceProvider impl

		public TM LoadAsset<TM>(string path)
			where TM : Object
		{
			var asset = Resources.Load<TM>(path);

			if (asset == null)
				Debug.LogError($"Error. Resource {typeof(TM).Name} at path: {path} - not found.");

			return asset;
		}

		#endregion
	}
}
