/*
 * Encodes and decodes string data with extra string arguments; PlayerPrefsSecure passes the key as
 * that argument.
 */
namespace Engine.PluginWrappers.Cryptography.Interfaces
{
	public interface IHashSigner
	{
		#region Methods

		string Encode(string data, params string[] args);

		string Decode(string data, params string[] args);

		#endregion
	}
}
