/*
 * A builder with a single parameterless Build for network disconnect handling.
 */
namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface INetworkDisconnectBuilder
	{
		void Build();
	}
}
