/*
 * The single logic unit of the game events info: showing one info row.
 */
namespace GameCore.Game.Common.GameEventsInfo.Enums
{
	public enum EGameEventsInfoLogicUnit
	{
		ShowInfoRow
	}
}
