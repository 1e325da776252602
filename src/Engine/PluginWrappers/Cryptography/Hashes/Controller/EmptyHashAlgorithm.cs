/*
 * A hash algorithm that yields an empty hash of length zero for every input.
 */
using Engine.PluginWrappers.Cryptography.Interfaces;

namespace Engine.PluginWrappers.Cryptography.Hashes.Controller
{
	public class EmptyHashAlgorithm : IHashAlgorithm
	{
		public int HashLength => 0;

		public string GetHash(string value)
		{
			return string.Empty;
		}
	}
}
