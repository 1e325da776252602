/*
 * The single game scene logic unit: a press of the exit button.
 */
namespace GameCore.Game.Common.GameSceneLogic.Enums
{
	public enum EGameSceneLogicUnit
	{
		ExitButtonPress
	}
}
