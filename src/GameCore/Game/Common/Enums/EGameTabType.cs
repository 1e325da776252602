/*
 * Tab kinds in the game: players table, bot manager UI and network stats.
 */
namespace GameCore.Game.Common.Enums
{
	public enum EGameTabType
	{
		PlayersTableTab,
		BotManagerUiTab,
		NetworkStatsTab
	}
}
