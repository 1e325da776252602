/*
 * Sets up and runs the deathmatch mode for the local player. Initialize registers the mode's
 * bindings in the DI container, resolves shared services into fields, awards starting items,
 * spawns bots and barrels when the local player is master, and places the player at a random free
 * spawn point. During the round, a local death goes through the kill camera and then, if the round
 * is still running, a respawn. When the round completes, rank and reward are computed, the results
 * window is shown and the network is disconnected; closing that window counts the game, saves
 * shared data and exits. Initialize must run before CustomUpdate or Dispose, since both use fields
 * it sets.
 */
using System;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using General;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.MessageBox.Interfaces;
using GameCore.Game.Common.BattleResults.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Bots.Implementations;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Decals.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using GameCore.Game.Common.GameEventsInfo.Controllers;
using GameCore.Game.Common.GameEventsInfo.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.GameSceneLogic.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Controllers;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.KillCamera.Interface;
using GameCore.Game.Common.Barrels.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Interfaces;
using GameCore.Game.Common.Map.Radar.Interfaces;
using GameCore.Game.Common.RankCalculator.Interfaces;
using GameCore.Game.Common.RewardCalculator.Interfaces;
using GameCore.Game.Common.SpawnPoints;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Deathmatch.StartItems;
using Network.Interfaces;
using Zenject;
using Engine.Extensions.ConfigsProvider.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Data;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Shared;
using GameCore.Game.Deathmatch.RankCalculator.Implementations;
using GameCore.Game.Deathmatch.RewardCalculator.Implementations;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;

namespace GameCore.Game.Deathmatch
{
    public class GameModeStateDeathmatch : IGameModeState, IDisposable, IUpdatable
    {
        /// <summary>
        /// Passed with level two as the thresholds for the round timer's animation and sound
        /// levels, and passed alone to GetRandomFreeSpawnPoint on both the first spawn and each
        /// respawn.
        /// </summary>
        private const float TimeAnimationLevelOne = 10.0f;

        private const float TimeAnimationLevelTwo = 5.0f;

        /// <summary>
        /// Name of the RPC broadcast to all targets when the local player dies.
        /// </summary>
        private const string RpcOnPlayerDieName = "OnPlayerDie";

        /// <summary>
        /// Used both to register the mode's bindings and to resolve services; Dispose resolves from
        /// it again.
        /// </summary>
        private readonly DiContainer _container;

        /// <summary>
        /// Held only until Initialize binds it to the player info controller.
        /// </summary>
        private readonly IView<EPlayerInfoLogicUnit> _playerInfoView;

        /// <summary>
        /// All of these stay null until Initialize assigns them.
        /// </summary>
        private IBotDeathmatchController     _botDeathmatchController;
        private IGameRoundController         _gameRoundController;
        private IGameSceneLogic              _gameSceneLogic;
        private IHudController               _hudController;
        private IInputController             _inputController;
        private IKillCameraController        _killCamera;
        private IPlayerInfoController        _playerInfoController;
        private IPlayerSpawnerBehavior       _playerSpawner;
        private ISpawnPointProviderPlayer    _spawnPointProvider;
        private SharedData                   _sharedData;
        private IPlayer                      _localPlayer;
        private IRadar                       _radar;
        private IWindowFSM<EGameWindowType>  _windowFsm;
        private IRankCalculator              _rankCalculator;
        private IBattleResultsController     _battleResults;
        private IRewardCalculator            _rewardCalculator;
        private ICurrencyStorage<ECurrencyType> _currencyStorage;
        private IBotManager                  _botManager;
        private IWeaponDataProvider          _weaponDataProvider;
        private IAnalyticsEvents             _analytics;
        public GameModeStateDeathmatch(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView)
        {
            _container = container;
            _playerInfoView = playerInfoView;
        }

        public void Initialize(IPlayer localPlayer)
        {
            // Every binding here is AsSingle, so later Resolve calls return the same instance, and
            // the controller that gets the view is the one stored in _playerInfoController.
            _container.Bind<IInputBuilder>()
                .To<GameInputBuilder>()
                .AsSingle();

            _container.Bind<IGameStartItems>()
                .To<DeathmatchStartItems>()
                .AsSingle();

            _container.Bind<IRankCalculator>()
                .To<RankCalculatorDeathmatch>()
                .AsSingle();

            _container.Bind<IRewardCalculator>()
                .To<RewardCalculatorDeathmatch>()
                .AsSingle();

            // Being a single instance means the binder whose events are bound below is the same
            // one Dispose disposes.
            _container.Bind<IGameEventsBinder>()
                .To<GameEventsBinder>()
                .AsSingle();

            _container.Bind<IBotDeathmatchController>()
                .To<BotDeathmatchController>()
                .AsSingle();

            _container.Bind<IPlayerInfoController>()
                .To<PlayerInfoControllerDeathmatch>()
                .AsSingle();

            // инициализация View
            _container.Resolve<IPlayerInfoController>().Bind(_playerInfoView);

            // инициализация Controller
            _localPlayer = localPlayer;

            _botDeathmatchController = _container.Resolve<IBotDeathmatchController>();
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _playerSpawner = _container.Resolve<IPlayerSpawnerBehavior>();
            _spawnPointProvider = _container.Resolve<ISpawnPointProviderPlayer>();
            _gameSceneLogic = _container.Resolve<IGameSceneLogic>();
            _playerInfoController = _container.Resolve<IPlayerInfoController>();
            _sharedData = _container.Resolve<SharedData>();
            _radar = _container.Resolve<IRadar>();
            _killCamera = _container.Resolve<IKillCameraController>();
            _hudController = _container.Resolve<IHudController>();
            _inputController = _container.Resolve<IInputController>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            _rankCalculator = _container.Resolve<IRankCalculator>();
            _battleResults = _container.Resolve<IBattleResultsController>();
            _rewardCalculator = _container.Resolve<IRewardCalculator>();
            _currencyStorage = _container.Resolve<ICurrencyStorage<ECurrencyType>>();
            _botManager = _container.Resolve<IBotManager>();
            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _analytics = _container.Resolve<IAnalyticsEvents>();
            // These locals are captured by the round-complete callback below and used only there
            // or during setup.
            var networkDiconnectObserver = _container.Resolve<INetworkDiconnectObserver>();
            var botManager = _container.Resolve<IBotManager>();
            var inventoryWindow = _container.Resolve<IInventoryWindow>();
            var gameStartItems = _container.Resolve<IGameStartItems>();
            var resultsPersone = _container.Resolve<IBattleResultsPerson>();
            var networkConnector = _container.Resolve<INetworkConnector>();
            var messageBox = _container.Resolve<IMessageBox>();
            var configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>();
            var barrelsSpawner = _container.Resolve<IBarrelsSpawner>();
            // The inventory button is switched off for this mode.
            inventoryWindow.SetInventoryButtonState(false);
            // Stores the player and reads the reward config; this must happen before
            // CalculateReward runs at round end.
            _rewardCalculator.Initialize(_localPlayer);
            _battleResults.Initialize(localPlayer);
            resultsPersone.Initialize(localPlayer);

            _container.Resolve<IGameEventsBinder>().BindEvents();

            var decalController = _container.Resolve<IDecalController>();
            decalController.SetVisibleHp(false);
            decalController.SetVisibleNickname(true);
            // Hit points are hidden and nicknames shown, but decals as a whole are visible only
            // when the IsDebugBuild config flag is set.
            decalController.SetVisible(configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));

            _analytics.AnalyticsBattleFinishController.SetGameStage(EStageGameType.Game);

            // The game stage is set to GameFinish before analytics events are unbound, and rank
            // and reward are computed before the results window opens, so that window already has
            // both values.
            _gameRoundController.AddOnComplete(() =>
            {
                _analytics.AnalyticsBattleFinishController.SetGameStage(EStageGameType.GameFinish);
                _analytics.UnbindGameEvents();
                CalculateAndSetRank();
                CalculateAndSetReward();
                _hudController.DeactivateHudRoot();
                networkDiconnectObserver.SetDisconnectByPingEnable(false);

                // Subscribed only here, so BattleResultsControllerOnClose can run only after the
                // round has completed.
                _battleResults.OnClose += BattleResultsControllerOnClose;
                messageBox.Close();
                _windowFsm.Advance(EGameWindowType.BattleResultsWindow);
                networkConnector.Disconnect();
                _botManager.RemoveAllBots();
                resultsPersone.Show();
            });

            gameStartItems.Award(_localPlayer);

            // Only the master client creates bots and barrels, so other clients do not create them
            // again.
            if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
            {
                // One slot is left for the local player; for example, a config value of 8 gives 7
                // bots, and a value of 1 or less creates none.
                var maxCount = configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch) - 1;
                for (int i = 0; i < maxCount; i++)
                {
                    botManager.CreateSpawnDetmatchBot(true);
                }
                
                // Spawns a fixed count of 60 barrels.
                barrelsSpawner.CreateAndSpawnBarrels(60);
            }

            _botDeathmatchController.Initialization();

            _playerInfoController.Initialization(_localPlayer.Model, _localPlayer.StatisticContainer);
            _gameRoundController.Initialize(EGameMode.Deathmatch);
            // The same two thresholds drive both the animation levels and the sound levels.
            _gameRoundController.SetTimeAnimationLevels(new[] { TimeAnimationLevelOne, TimeAnimationLevelTwo });
            _gameRoundController.SetTimeSoundsLevels(new[] { TimeAnimationLevelOne, TimeAnimationLevelTwo });

            // First placement: a random free spawn point is picked and the walking camera builder
            // builds the local player there, with null as its third argument.
            SpawnPointInfo spawnPointInfo = _spawnPointProvider.GetRandomFreeSpawnPoint(TimeAnimationLevelOne);
            _container.Resolve<IWalkingCameraBuilder>().Build(_localPlayer, spawnPointInfo, null);

            // Unsubscribed in Dispose.
            _localPlayer.Model.OnDie += PlayerModelOnDie;

            _radar.Show();
        }

        /// <summary>
        /// Runs when the results window closes: it increments and saves the games count before
        /// leaving the game scene.
        /// </summary>
        private void BattleResultsControllerOnClose()
        {
            _container.Resolve<IBattleResultsPerson>().Close();
            _sharedData.GamesCount++;
            _sharedData.Save();
            _gameSceneLogic.ExitGame();
        }

        /// <summary>
        /// Handles the local player's death: it hides the current window, broadcasts the death with
        /// its details, hides the HUD, locks input and hides the avatar, its collision and its
        /// weapons, then hands off to the kill camera.
        /// </summary>
        void PlayerModelOnDie(
            EHitType hitType, 
            EDamageType damageType, 
            EWeaponType weaponType,
            int damageOwnerId, 
            int weaponId,
            int[] assists)
        {
            // временное закртытие доступного окна, до конца KillCamera
            _windowFsm.Advance(EGameWindowType.NothingWindow);
            
            _localPlayer.Die();

            INetworkRPCController networkRPCController = _localPlayer.NetworkContainer.NetworkRpcController;
            // The enum arguments go out as ints in the order weapon type, hit type, damage type;
            // if there is no RPC controller, nothing is broadcast.
            networkRPCController?.RPC(RpcOnPlayerDieName, ERPCTargets.All, (int)weaponType, (int) hitType, (int)damageType, damageOwnerId, weaponId, assists);

            _hudController.DeactivateHudRoot();

            _inputController.SetInputLockState(true);
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);

            // Killer weapon data is looked up only for bullet damage; any other damage type passes
            // null to the kill camera.
            WeaponData killerWeaponData = null;
            if (damageType == EDamageType.Bullet)
            {
                killerWeaponData = _weaponDataProvider.GetWeaponDataById(weaponId);
            }
            // OnFinishKillCamera is given as the callback for when the kill camera finishes.
            _killCamera.OnDie(damageOwnerId, damageType, killerWeaponData, true, OnFinishKillCamera);
        }

        /// <summary>
        /// Respawns only while the round is still running; otherwise the player stays hidden with
        /// input locked and the HUD off, and the round-complete path takes over.
        /// </summary>
        private void OnFinishKillCamera()
        {
            if (_gameRoundController.RoundInProgress)
            {
                SpawnPointInfo spawnPointInfo = _spawnPointProvider.GetRandomFreeSpawnPoint(TimeAnimationLevelOne);
                _playerSpawner.SpawnPlayer(_localPlayer, spawnPointInfo, true);
                // Any aim left active on the current weapon is stopped, so the player does not
                // come back aiming.
                _localPlayer.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();
                _inputController.SetInputLockState(false);
                _hudController.ActivateHudRoot();
            }
        }

        private void CalculateAndSetRank()
        {
            var rank = _rankCalculator.CalculateRank();
            _battleResults.SetRank(rank);
        }

        private void CalculateAndSetReward()
        {
            var reward = _rewardCalculator.CalculateReward();
            // The reward is credited to soft currency here as well as being shown in the battle
            // results.
            _currencyStorage.AddCurrency(ECurrencyType.Soft, reward);
            _battleResults.SetReward(reward);
        }

        public void CustomUpdate(float deltaTime)
        {
            // Only the player info controller receives the per-frame update.
            _playerInfoController.CustomUpdate(deltaTime);
        }

        public void Dispose()
        {
            // Resolves the same single binder instance that bound the events in Initialize.
            _container.Resolve<IGameEventsBinder>().Dispose();
            _playerInfoController.Dispose();
            _botDeathmatchController.Dispose();

            _localPlayer.Model.OnDie -= PlayerModelOnDie;
            // Unsubscribing is harmless even if the round never completed and the handler was
            // never added.
            _battleResults.OnClose -= BattleResultsControllerOnClose;
        }
    }
}
