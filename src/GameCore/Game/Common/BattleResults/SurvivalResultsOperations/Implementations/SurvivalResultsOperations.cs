/*
 * Ends a survival round for the local player and leads to the results screen. Initialize resolves
 * every collaborator from the container, passes the local player to the reward, results, person
 * and danger components, and subscribes to character deaths, new characters, the local player's
 * death, round completion and, once landing completes, player disconnects. A local death goes
 * through the kill camera. The other endings go through a fast screen fade. Both paths finish in
 * ShowResultsTable. Rank, reward and danger are calculated once, guarded by _resultsCalculated,
 * and closing the results window saves shared data and exits the game.
 */
using System;
using System.Linq;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.MessageBox.Interfaces;
using General.ScreenFade.Interfaces;
using GameCore.Game.Common.BattleResults.Interfaces;
using GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.GameSceneLogic.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.KillCamera.Interface;
using GameCore.Game.Common.RankCalculator.Interfaces;
using GameCore.Game.Common.RewardCalculator.Interfaces;
using GameCore.Game.DangerCalculator.Interfaces;
using GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using GameCore.Shared;
using Network.Interfaces;
using Zenject;

namespace GameCore.Game.Common.BattleResults.SurvivalResultsOperations.Implementations
{
	public class SurvivalResultsOperations : ISurvivalResultsOperations
	{
		/// <summary>
		/// RPC sent to all clients on local death, carrying the weapon type, hit type, damage type,
		/// damage owner id, weapon id and assists.
		/// </summary>
		private const string RpcOnPlayerDieName = "OnPlayerDie";

		/// <summary>
		/// Every service is resolved from the container in Initialize, so no other method works
		/// before Initialize has run.
		/// </summary>
		private readonly DiContainer _container;

		private IPlayer _localPlayer;

		private IHudController _hudController;
		private INetworkDiconnectObserver _networkDiconnectObserver;
		private IBattleResultsController _battleResults;
		private IBattleResultsPerson _battleResultsPerson;
		private IGameSceneLogic _gameSceneLogic;
		private ICharactersStorage _charactersStorage;
		private INetworkProperties _networkProperties;
		private IGameRoundController _gameRoundController;
		private INetworkEventSystem _networkEventSystem;
		private IDangerCalculator _dangerCalculator;
		private IAliveCounterBehavior _aliveCounterBehavior;
		private IScreenFadeController _screenFadeController;
		private INetworkConnector _networkConnector;
		private SharedData _sharedData;
		private IKillCameraController _killCamera;
		private IMessageBox _messageBox;
		private IInputController _inputController;
		private IWindowFSM<EGameWindowType> _windowFsm;
		private IRankCalculator _rankCalculator;
		private IRewardCalculator _rewardCalculator;
		private ICurrencyStorage<ECurrencyType> _currencyStorage;
		private IWeaponDataProvider _weaponDataProvider;
		private IBotManager _botManager;
		private IAnalyticsEvents _analytics;

		/// <summary>
		/// Set by whichever path calculates first. This keeps a later round-complete or last-alive
		/// event from adding the reward currency a second time.
		/// </summary>
		private bool _resultsCalculated;

		public SurvivalResultsOperations(DiContainer container)
		{
			_container = container;
		}

		public void Initialize(IPlayer localPlayer)
		{
			_localPlayer = localPlayer;

			_hudController = _container.Resolve<IHudController>();
			_networkDiconnectObserver = _container.Resolve<INetworkDiconnectObserver>();
			_battleResults = _container.Resolve<IBattleResultsController>();
			_battleResultsPerson = _container.Resolve<IBattleResultsPerson>();
			_gameSceneLogic = _container.Resolve<IGameSceneLogic>();
			_charactersStorage = _container.Resolve<ICharactersStorage>();
			_networkProperties = _container.Resolve<INetworkProperties>();
			_gameRoundController = _container.Resolve<IGameRoundController>();
			_networkEventSystem = _container.Resolve<INetworkEventSystem>();
			_dangerCalculator = _container.Resolve<IDangerCalculator>();
			_aliveCounterBehavior = _container.Resolve<IAliveCounterBehavior>();
			_screenFadeController = _container.Resolve<IScreenFadeController>();
			_networkConnector = _container.Resolve<INetworkConnector>();
			_sharedData = _container.Resolve<SharedData>();
			_killCamera = _container.Resolve<IKillCameraController>();
			_messageBox = _container.Resolve<IMessageBox>();
			_inputController = _container.Resolve<IInputController>();
			_windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
			_rankCalculator = _container.Resolve<IRankCalculator>();
			_rewardCalculator = _container.Resolve<IRewardCalculator>();
			_currencyStorage = _container.Resolve<ICurrencyStorage<ECurrencyType>>();
			_weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
			_botManager = _container.Resolve<IBotManager>();
			_analytics = _container.Resolve<IAnalyticsEvents>();

			IGameRoundLandingAreaController gameRoundLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();
			// The disconnect handler is attached only after landing completes, so disconnects
			// before that never end the round here.
			gameRoundLandingAreaController.AddOnComplete(() => { _networkEventSystem.OnPlayerDisconnected += OnPlayerDisconnected; });

			_rewardCalculator.Initialize(_localPlayer);

			_battleResults.Initialize(_localPlayer);
			_battleResultsPerson.Initialize(_localPlayer);

			_dangerCalculator.Initialize(_localPlayer);

			// Characters already stored are subscribed here, and later ones in
			// OnAddCharacterToCharactersStorage, so every character's death reaches
			// OtherPlayerDie.
			foreach (ICharacter character in _charactersStorage.GetCharacters())
			{
				character.OnDie += OtherPlayerDie;
			}

			_charactersStorage.OnAddCharacter += OnAddCharacterToCharactersStorage;
			_localPlayer.Model.OnDie += LocalPlayerOnOnDie;

			_gameRoundController.AddOnComplete(ShowResultsTableWithFade);
		}

		private void OnAddCharacterToCharactersStorage(ICharacter character)
		{
			character.OnDie += OtherPlayerDie;
		}

		/// <summary>
		/// Ends the round when the alive counter reaches one. For example, with three alive, the
		/// first death leaves two and nothing happens; the next leaves one and results show.
		/// </summary>
		private void OtherPlayerDie()
		{
			if (_aliveCounterBehavior.CurrentAlive == 1)
			{
				ShowResultsTableWithFade();
			}
		}

		private void LocalPlayerOnOnDie(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assists)
		{
			_localPlayer.Die();

			// If there is no RPC controller the broadcast is skipped, but the HUD, input and
			// avatar steps below still run.
			_localPlayer.NetworkContainer.NetworkRpcController
				?.RPC(RpcOnPlayerDieName, ERPCTargets.All, new object[]
				{
					(int)weaponType,
					(int)hitType,
					(int)damageType,
					damageOwnerId,
					weaponId,
					assists,
				});

			_hudController.DeactivateHudRoot();
			_inputController.SetInputLockState(true);
			_localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
			_localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);
			_localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);

			// Weapon data is looked up only for bullet damage. Any other damage type passes null
			// to the kill camera.
			WeaponData data = null;

			if (damageType == EDamageType.Bullet)
			{
				data = _weaponDataProvider.GetWeaponDataById(weaponId);
			}

			// ShowResultsTable is passed as the kill camera's callback, so this path skips the
			// fade in ShowResultsTableWithFade.
			_killCamera.OnDie(damageOwnerId, damageType, data, false, ShowResultsTable);

			// Set before calculating, so a round-complete callback that arrives later will not
			// recalculate or pay the reward again.
			_resultsCalculated = true;

			CalculateAndSetRank();
			CalculateAndSetReward();
			CalculateAndSetDanger();
		}

		private void OnPlayerDisconnected(int disconnectedPlayerId)
		{
			// Counts living characters other than the disconnected one, which may still be marked
			// alive. For example, two live including the leaver gives 1, so the round ends.
			int aliveCount = _charactersStorage.GetCharacters().Count(c =>
																		  c.Id != disconnectedPlayerId &&
																		  c.Model.IsLive);

			// The local player's own disconnect never ends the round here.
			if (disconnectedPlayerId != _localPlayer.Id && aliveCount == 1)
			{
				if (_networkProperties.LocalPlayerIsMaster)
				{
					// Only the master client writes this room property.
					_networkProperties.SetProperty("C4", "TRUE");
				}

				// Marks the leaver dead if it is still stored, then ends the round.
				_charactersStorage.GetCharacterById(disconnectedPlayerId)?.Die();
				ShowResultsTableWithFade();
			}
		}

		/// <summary>
		/// Several events can reach this method. The calculation runs once, but the window change,
		/// message box close, HUD deactivation and fade run on every call.
		/// </summary>
		private void ShowResultsTableWithFade()
		{
			if (!_resultsCalculated)
			{
				_resultsCalculated = true;

				CalculateAndSetRank();
				CalculateAndSetReward();
				CalculateAndSetDanger();
			}

			_windowFsm.Advance(EGameWindowType.NothingWindow);
			_messageBox.Close();
			_hudController.DeactivateHudRoot();

			// ShowResultsTable runs as the fade's completion callback.
			_screenFadeController.BeginFastFade(ShowResultsTable, false);
		}

		private void ShowResultsTable()
		{
			_analytics.UnbindGameEvents();

			_networkDiconnectObserver.SetDisconnectByPingEnable(false);

			// Removing before adding keeps exactly one subscription if ShowResultsTable runs more
			// than once.
			_battleResults.OnClose -= BattleResultsControllerOnClose;
			_battleResults.OnClose += BattleResultsControllerOnClose;

			_windowFsm.Advance(EGameWindowType.BattleResultsWindow);
			
			_battleResults.ShowDanger();
			_networkConnector.Disconnect();
			_botManager.RemoveAllBots();

			// Builds and shows the display avatar. Its Show does nothing after the first call.
			_container.Resolve<IBattleResultsPerson>().Show();
		}

		/// <summary>
		/// The person view is closed before the games count is saved and the game exits.
		/// </summary>
		private void BattleResultsControllerOnClose()
		{
			_container.Resolve<IBattleResultsPerson>().Close();

			_sharedData.GamesCount++;
			_sharedData.Save();

			_gameSceneLogic.ExitGame();
		}

		private void CalculateAndSetRank()
		{
			int currentRank = _rankCalculator.CalculateRank();

			_battleResults.SetRank(currentRank);
		}

		private void CalculateAndSetReward()
		{
			int reward = _rewardCalculator.CalculateReward();

			_currencyStorage.AddCurrency(ECurrencyType.Soft, reward);
			_battleResults.SetReward(reward);
		}

		private void CalculateAndSetDanger()
		{
			// The delta is taken against the public level stored before it is overwritten. For
			// example, 5 before and 7 after gives +2, and a drop gives a negative value.
			int publicDangerBeforeRound = _sharedData.PlayerDangerPublic;

			int newInternalDangerLvl = _dangerCalculator.GetInternalDanger();
			int newPublicDangerLvl = _dangerCalculator.GetPublicDanger();

			_sharedData.PlayerDangerInternal = newInternalDangerLvl;
			_sharedData.PlayerDangerPublic = newPublicDangerLvl;

			_sharedData.Save();

			int delta = newPublicDangerLvl - publicDangerBeforeRound;

			_battleResults.SetDangerDelta(delta);
		}

		/// <summary>
		/// Removes the storage, disconnect, local death and results-close subscriptions, then
		/// disposes the danger calculator.
		/// </summary>
		public void Dispose()
		{
			_charactersStorage.OnAddCharacter -= OnAddCharacterToCharactersStorage;
			_networkEventSystem.OnPlayerDisconnected -= OnPlayerDisconnected;
			_localPlayer.Model.OnDie -= LocalPlayerOnOnDie;

			_battleResults.OnClose -= BattleResultsControllerOnClose;

			_dangerCalculator.Dispose();
		}
	}
}
