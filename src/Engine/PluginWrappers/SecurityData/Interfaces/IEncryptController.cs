/*
 * String encryption and decryption, with or without a password, plus plain and salted MD5 digests.
 */
namespace Engine.PluginWrappers.SecurityData.Interfaces
{
	public interface IEncryptController
	{
		string EncryptString(string original);
		string DecryptString(string encrypt);
		string EncryptString(string original, string password);
		string DecryptString(string encrypt, string password);
		string GetMD5(string input);
		string GetSaltMD5(string input);
	}
}
