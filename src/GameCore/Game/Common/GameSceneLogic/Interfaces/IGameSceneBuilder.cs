/*
 * A builder with a single parameterless Build call for the game scene.
 */
namespace GameCore.Game.Common.GameSceneLogic.Interfaces
{
	public interface IGameSceneBuilder
	{
		void Build();
	}
}
