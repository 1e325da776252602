/*
 * Verifies and unwraps a signed payload string, returning success and the inner text.
 */
namespace Engine.PluginWrappers.SecureData.DataProvider.Interfaces
{
	public interface ISecurityDataProvider
	{
		bool GetDataFromJson(string jsonData, out string json);
	}
}
