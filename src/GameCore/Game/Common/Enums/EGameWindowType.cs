/*
 * Window kinds: players table, inventory, battle results, backpack, two settings pages,
 * full-screen map, and NothingWindow.
 */
namespace GameCore.Game.Common.Enums
{
	public enum EGameWindowType
	{
		PlayersTableWindow,
		InventoryWindow,
		BattleResultsWindow,
		TakeBackpackWindow,
		SettingsGeneral,
		SettingsControls,
		NothingWindow,
		FullScreenMap
	}
}
