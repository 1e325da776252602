/*
 * String store keyed by file id, with Has, Get and Set.
 */
namespace Engine.PluginWrappers.ExternalProvider.Interfaces
{
	public interface IExternalStringStorage
	{
		bool Has(string fileId);
		string Get(string fileId);
		void Set(string fileId, string value);
	}
}
