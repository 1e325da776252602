/*
 * Typed asset loading by resource path.
 */
namespace Engine.Extensions.Unity.UnityResourceProviders.Interfaces
{
	public interface IUnityResourceProvider
	{
		#region Methods

		TM LoadAsset<TM>(string path)
			where TM : UnityEngine.Object;

		#endregion
	}
}
