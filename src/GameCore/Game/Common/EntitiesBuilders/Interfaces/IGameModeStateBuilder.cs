/*
 * Builds the game mode state for a given game mode and player from four views: player info, the
 * polygon spawn point provider, the death area and aid kits. Each view is typed by its logic unit
 * enum, so a view of the wrong kind will not compile.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Common.Inventory.AidKits.Enums;
using GameCore.Game.Common.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Enums;
using GameCore.Game.Survival.DeathArea.Enums;
using General_EGameMode = General.Enums.EGameMode;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IGameModeStateBuilder
	{
		IGameModeState BuildGameModeState
		(
			General_EGameMode gameMode,
			IPlayer player,

			IView<EPlayerInfoLogicUnit> playerInfoView,
			IView<ESpawnPointProviderPolygonLogicUnit> pointProviderPolygonView,
			IView<EDeathAreaLogicUnit> deathAreaView,
			IView<EAidsControllerLogicUnit> aidKitsView
		);
	}
}
