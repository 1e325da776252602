/*
 * Starts a match in a chosen game mode. It reads the mode's player cap and the ping limit from
 * config and picks a random enabled map. Depending on the measured ping, it then either creates a
 * room directly or goes through filtered matchmaking. Both paths handle the result the same way:
 * they load the game scene on success, or show an error whose button returns to the login scene.
 */
using System.Linq;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Lobby.Matchmaking.Interafeces;
using GameCore.Lobby.StartModeGame.Interfaces;
using GameCore.Shared;
using General.ABTests.Interfaces;
using General.Enums;
using General.MessageBox.Interfaces;
using Network.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.StartModeGame.Controllers
{
	public class StartModeGameController : IStartModeGameController
	{
		private readonly IConfigsProvider<EConfigProperty> _configsProvider;
		private readonly IMapInfoDataProvider _mapInfoDataProvider;
		private readonly IMatchmakingRules _matchmakingRules;
		private readonly IMessageBox _messageBox;
		private readonly INetworkMatchmaking<EGameMode> _networkMatchmaking;
		private readonly INetworkPingProvider<CloudRegionCode> _networkPingProvider;
		private readonly INetworkRoomCreator<EGameMode> _networkRoomCreator;
		private readonly ISceneNavigation<ESceneType> _sceneNavigation;
		private readonly ITranslator _translator;
		private readonly IABTestLandingAreaTime _aBTestLandingAreaTime;
		private readonly SharedData _sharedData;

		public StartModeGameController
		(
			IConfigsProvider<EConfigProperty> configsProvider,
			ISceneNavigation<ESceneType> sceneNavigation,
			INetworkRoomCreator<EGameMode> networkRoomCreator,
			IMapInfoDataProvider mapInfoDataProvider,
			IMessageBox messageBox,
			INetworkPingProvider<CloudRegionCode> networkPingProvider,
			INetworkMatchmaking<EGameMode> networkMatchmaking,
			IMatchmakingRules matchmakingRules,
			ITranslator translator,
			SharedData sharedData,
			IABTestLandingAreaTime aBTestLandingAreaTime
		)
		{
			_configsProvider = configsProvider;
			_mapInfoDataProvider = mapInfoDataProvider;
			_matchmakingRules = matchmakingRules;
			_messageBox = messageBox;
			_networkMatchmaking = networkMatchmaking;
			_networkPingProvider = networkPingProvider;
			_networkRoomCreator = networkRoomCreator;
			_sceneNavigation = sceneNavigation;
			_sharedData = sharedData;
			_translator = translator;
			_aBTestLandingAreaTime = aBTestLandingAreaTime;
		}

		public void StartGame(EGameMode gameMode)
		{
			// Only these three modes have a cap; any other mode makes the indexer below throw
			// KeyNotFoundException.
			var charactersCountForModes =
				new System.Collections.Generic.Dictionary<EGameMode, EConfigProperty>
				{
					{EGameMode.Deathmatch, EConfigProperty.MaxCharactersCountInDeathmatch},
					{EGameMode.Survival, EConfigProperty.MaxCharactersCountInSurvival},
					{EGameMode.Polygon, EConfigProperty.MaxCharactersCountInPolygon}
				};
			
			// Polygon mode has its own scene, and every other mode loads the shared game scene.
			var mode = gameMode == EGameMode.Polygon? ESceneType.Polygon: ESceneType.Game;
			var ping = _configsProvider.GetIntegerValue(EConfigProperty.MaxPingForOnlinePlay);
			var charactersCount = _configsProvider.GetIntegerValue(charactersCountForModes[gameMode]);
			// Ordering by Random.value shuffles the maps, so the first enabled one is a random
			// pick among the enabled maps.
			var mapName = _mapInfoDataProvider.GetAllMapsInfo()
				.OrderBy(m => Random.value)
				.FirstOrDefault(m => m.Enabled).Key;

			// A ping above the configured maximum skips matchmaking and its SQL filter, and
			// creates or joins a room by a random name from Room1000 to Room9998, since the int
			// Range excludes 9999.
			if (_networkPingProvider.GetPing() > ping)
			{
				_networkRoomCreator.CreateJoinRoom
				(
					$"Room{Random.Range(1000, 9999)}",
					mapName,
					charactersCount,
					gameMode,
					_sharedData.PlayerDangerInternal,
					_aBTestLandingAreaTime.GroupId,
					roomCreated =>
					{
						// On failure, the message box button sends the player back to the login
						// scene rather than leaving them in the lobby.
						if (roomCreated)
							_sceneNavigation.LoadSceneAsync(mode);
						else
							_messageBox.ShowMessage
							(
								_translator.Get("ERROR"),
								_translator.Get("CONNECTION_FAILED"),
								() => _sceneNavigation.LoadScene(ESceneType.Login),
								_translator.Get("OK")
							);
					}
				);
			}
			else
			{
				// Within the ping limit, matchmaking searches with the filter that the rules build
				// from the mode and the player cap.
				_networkMatchmaking.JoinOrCreateRoom
				(
					mapName,
					charactersCount,
					gameMode,
					_matchmakingRules.GetSqlFilter(gameMode, charactersCount),
					_sharedData.PlayerDangerInternal,
					_aBTestLandingAreaTime.GroupId,
					result =>
					{
						if (result)
							_sceneNavigation.LoadSceneAsync(mode);
						else
							_messageBox.ShowMessage
							(
								_translator.Get("ERROR"),
								_translator.Get("CONNECTION_FAILED"),
								() => _sceneNavigation.LoadScene(ESceneType.Login),
								_translator.Get("OK")
							);
					}
				);
			}
		}
	}
}
