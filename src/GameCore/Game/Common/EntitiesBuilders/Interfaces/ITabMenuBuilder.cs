/*
 * A builder with a single parameterless Build call for the tab menu.
 */
namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface ITabMenuBuilder
	{
		void Build();
	}
}
