/*
 * Kinds of remote config; only ABTests is defined.
 */
namespace Engine.PluginWrappers.ExternalProvider.Enums
{
	public enum EConfigType
	{
		ABTests
	}
}
