/*
 * Turns a string into a hash string and exposes an integer HashLength.
 */
namespace Engine.PluginWrappers.Cryptography.Interfaces
{
	public interface IHashAlgorithm
	{
		#region Properties

		int HashLength { get; }

		#endregion

		#region Methods

		string GetHash(string value);

		#endregion
	}
}
