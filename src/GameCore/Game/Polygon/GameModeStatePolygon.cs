/*
 * Sets up and runs the Polygon game mode for the local player. Initialize registers mode-specific
 * container bindings and resolves every service the mode uses into fields. It configures decals,
 * HUD and inventory operations, and on the master client only it spawns barrels and three kinds of
 * bots. It then spawns the local player behind a fade and wires camera, input and the default
 * weapon in the spawn callback. A death hides and locks the player, broadcasts an RPC and fades
 * the screen, after which OnFinishScreenFade respawns at the same point while the round runs.
 * CustomUpdate and Dispose rely on fields that only Initialize sets.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.LBV.Controllers;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Bots.Enums;
using GameCore.Game.Common.Characters.Bots.Implementations;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Decals.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.PlayerInfo;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Enums;
using GameCore.Game.Common.Characters.Player.PlayerInfo.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Common.Map.Radar.Interfaces;
using GameCore.Game.Common.RankCalculator.Interfaces;
using GameCore.Game.Deathmatch.RankCalculator.Implementations;
using General.ScreenFade.Interfaces;
using Network.Interfaces;
using Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using Zenject;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.InputController.Controllers;
using GameCore.Game.Common.InputController.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Polygon.Operations.Implementations;
using GameCore.Game.Polygon.Operations.Interfaces;
using GameCore.Game.Common.Barrels.Interfaces;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using General.Enums;
using GameCore.Game.Polygon.SpawnPoints.Enums;
using GameCore.Game.Polygon.SpawnPoints.Interfaces;
using GameCore.Game.Polygon.SpawnPoints.Controllers;

namespace GameCore.Game.Polygon
{
    /// <summary>
    /// Before Initialize only the container and the two views are set; every other field is filled
    /// there, so no other public member works until Initialize has run.
    /// </summary>
    public class GameModeStatePolygon : IGameModeState
    {
        /// <summary>
        /// Passed to the decal controller in Initialize as its maximum draw distance, alongside
        /// showing HP and hiding nicknames.
        /// </summary>
        private const float DecalsMaxDistanceForDraw = 600f;
        /// <summary>
        /// Method name the death RPC targets on all clients; receivers get weaponType, hitType,
        /// damageType, damageOwnerId, weaponId and assists in that order.
        /// </summary>
        private const string RpcOnPlayerDieName = "OnPlayerDie";
        /// <summary>
        /// Skin name handed to the bot builder for every stand, area and way bot.
        /// </summary>
        private const string BotsSkinName = "TrainingSoldier";

        private readonly DiContainer _container;
        private readonly IView<EPlayerInfoLogicUnit> _playerInfoView;
        private readonly IView<ESpawnPointProviderPolygonLogicUnit> _pointDataProviderPolygonView;

        private IPlayer _localPlayer;
        private IGameRoundController _gameRoundController;
        private IPlayerSpawnerBehavior _playerSpawner;
        private IRadar _radar;
        private IHudController _hudController;
        private IInputController _inputController;
        private INetworkProperties _networkProperties;
        private IInventoryItemFactory _inventoryItemFactory;
        private IWeaponDataProvider _weaponDataProvider;
        private ISpawnPointProviderPolygon _spawnPointProvider;
        private IBotFactoryPolygon _botFactory;
        private IBotBuilder _botBuilder;
        private IBotMediator _botMediator;
        private IBotSpawnerPolygon _botSpawner;
        private IPlayerInfoController _playerInfoController;
        private IInventoryOperationsPolygon _inventoryOperations;
        private IScreenFadeController _screenFadeController;
        private ICameraControllerSwitcherBuilder _cameraSwitcherBuilder;
        private ICameraControllerSwitcher _cameraSwitcher;
        /// <summary>
        /// Chosen once in Initialize and reused for every respawn, so the local player comes back
        /// at the same point for this state's lifetime.
        /// </summary>
        private SpawnPointInfo _playerSpawnPoint;
        private IWindowFSM<EGameWindowType> _windowFsm;

        /// <summary>
        /// Only stores its arguments; the views are bound to their controllers later in Initialize,
        /// once those controllers are registered and resolved.
        /// </summary>
        public GameModeStatePolygon(DiContainer container, IView<EPlayerInfoLogicUnit> playerInfoView,
            IView<ESpawnPointProviderPolygonLogicUnit> pointProviderPolygonView)
        {
            _container = container;

            _playerInfoView = playerInfoView;
            _pointDataProviderPolygonView = pointProviderPolygonView;
        }

        public void Initialize(IPlayer localPlayer)
        {
            // These bindings must exist before the Resolve calls below; AsSingle makes each
            // Resolve of the same interface return one shared instance, so the provider bound to
            // its view here is the one the bot code and GetPlayerPoint use.
            _container.Bind<IInputBuilder>().To<GameInputBuilder>().AsSingle();
			_container.Bind<ISpawnPointProviderPolygon>().To<SpawnPointProviderPolygonController>().AsSingle();
			_container.Bind<IBotFactoryPolygon>().To<BotFactoryPolygon>().AsSingle();
			_container.Bind<IBotSpawnerPolygon>().To<BotSpawnerPolygon>().AsSingle();
			_container.Bind<IRankCalculator>().To<RankCalculatorDeathmatch>().AsSingle();
			_container.Bind<IPlayerInfoController>().To<PlayerInfoControllerDeathmatch>().AsSingle();
			
			_localPlayer = localPlayer;

			_playerInfoController = _container.Resolve<IPlayerInfoController>();
            _spawnPointProvider = _container.Resolve<ISpawnPointProviderPolygon>();
            // Both views are bound before the provider's Initialize and before GetPlayerPoint or
            // the bot loops query it.
            _playerInfoController.Bind(_playerInfoView);
            _spawnPointProvider.Bind(_pointDataProviderPolygonView);
            
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _playerSpawner = _container.Resolve<IPlayerSpawnerBehavior>();
            _radar = _container.Resolve<IRadar>();
            _hudController = _container.Resolve<IHudController>();
            _inputController = _container.Resolve<IInputController>();
            _networkProperties = _container.Resolve<INetworkProperties>();
            _inventoryItemFactory = _container.Resolve<IInventoryItemFactory>();
            _weaponDataProvider = _container.Resolve<IWeaponDataProvider>();
            _botFactory = _container.Resolve<IBotFactoryPolygon>();
            _botBuilder = _container.Resolve<IBotBuilder>();
            _botMediator =  _container.Resolve<IBotMediator>();
            _botSpawner = _container.Resolve<IBotSpawnerPolygon>();
            _screenFadeController = _container.Resolve<IScreenFadeController>();
            _cameraSwitcherBuilder = _container.Resolve<ICameraControllerSwitcherBuilder>();
            _cameraSwitcher = _container.Resolve<ICameraControllerSwitcher>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();

            // Only the master client writes the network property "C4" with the value "TRUE"; other
            // clients leave it untouched.
            if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
                _networkProperties.SetProperty("C4", "TRUE");

            _spawnPointProvider.Initialize();
            
            var decalsController = _container.Resolve<IDecalController>();
            decalsController.SetVisible(true);
            decalsController.SetVisibleHp(true);
            decalsController.SetVisibleNickname(false);
            decalsController.SetMaxDistanceForDraw(DecalsMaxDistanceForDraw);

            // Created directly rather than resolved, and initialized with the local player before
            // the spawn callback subscribes its OpenAndCollectDropItems to the action button.
            _inventoryOperations = new InventoryOperationsPolygon(_container);
            _inventoryOperations.Initialize(_localPlayer);

            // Barrels and bots exist only through the master client; 60 is the count passed to
            // CreateAndSpawnBarrels.
            if (_localPlayer.NetworkContainer.NetworkPlayerProperties.LocalPlayerIsMaster)
            {
                _container.Resolve<IBarrelsSpawner>().CreateAndSpawnBarrels(60);
                CreateAndSpawnBots();
            }

            _gameRoundController.Initialize(EGameMode.Polygon);

            _playerSpawnPoint = _spawnPointProvider.GetPlayerPoint();

            // Camera, input, default weapon and action button setup live in the callback handed to
            // SpawnPlayerWithFade, so they run when the spawner invokes it rather than in line
            // with the statements below.
            _playerSpawner.SpawnPlayerWithFade(_localPlayer, _playerSpawnPoint, false, () =>
            {
                _cameraSwitcherBuilder.BuildGameCameraSwitcher(_localPlayer.AvatarTransformPoints.gameObject);
                _cameraSwitcher.SetCameraController(ECameraControllerType.FirstPerson);

                _container.Resolve<IInputBuilder>().BuildLocalPlayerInput(_localPlayer);
                _container.Resolve<IWeaponDefaultSelector>().Select();

                _inputController.SubscribeButtons(EInputEvents.ActionButton, _inventoryOperations.OpenAndCollectDropItems);
            });

            // Subscribed here and removed in Dispose; without the removal, this state would keep
            // handling the player's deaths after it is disposed.
            _localPlayer.Model.OnDie += PlayerModelOnDie;
            
            _localPlayer.WeaponsContainer.SetCurrentWeapon(_localPlayer.WeaponsContainer.DefaultWeapon);
            _playerInfoController.Initialization(_localPlayer.Model, _localPlayer.StatisticContainer);

            // The radar is shown while the player stats, room time and armour HUD elements are
            // turned off for this mode.
            _radar.Show();
            _hudController.SetElementState(EHudControllerElement.PlayerStats, false);
            _hudController.SetElementState(EHudControllerElement.RoomTime, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
        }

        /// <summary>
        /// Called only from the master branch of Initialize; stand bots, then the single area bot,
        /// then way bots are added to the mediator in that order.
        /// </summary>
        private void CreateAndSpawnBots()
        {
            CreateStandBots();
            CreateAreaBot();
            CreateWayBots();
        }

        private void CreateStandBots()
        {
            // One stand bot per stand point: with 4 stand points, 4 bots are each built, given
            // respawn settings, spawned and added to the mediator, with respawn configured before
            // the spawn.
            for (var i = 0; i < _spawnPointProvider.GetAllStandPoints().Count; i++)
            {
                var bot = _botFactory.CreateBot(EBotPolygonType.StandBot);
                _botBuilder.BuildPolygonBot(bot, BotsSkinName);
                _botSpawner.ConfigureStandBotRespawn(bot);
                _botSpawner.SpawnStandBot(bot);
                _botMediator.AddBot(bot);
            }
        }

        /// <summary>
        /// Exactly one area bot, and the only kind armed here: a random weapon key picks both the
        /// weapon and, through its data, the bullet name for matching ammo.
        /// </summary>
        private void CreateAreaBot()
        {
            var bot = _botFactory.CreateBot(EBotPolygonType.AreaBot);
            _botBuilder.BuildPolygonBot(bot, BotsSkinName);
            _botSpawner.ConfigureAreaBotRespawn(bot);
            
            var weaponKey = _weaponDataProvider.GetRandomWeaponKey();
            var bulletName = _weaponDataProvider.GetWeaponData(weaponKey).BulletName;
            var weapon = _inventoryItemFactory.CreateWeapon(bot, weaponKey);
            var ammo = _inventoryItemFactory.CreateAmmo(bot, bulletName);
            // The ammo's quantity is changed by 999999 before the ammo goes into the bot's
            // inventory.
            ammo.Data.ChangeQuantity(999999);
            bot.Inventory.Ammos.Push(ammo);
            bot.Inventory.Weapons.Push(weapon);

            // The bot's weapons list has just received one weapon, so the first contained item is
            // that weapon; FirstOrDefault yields null if the list holds nothing.
            var defaultWeapon = bot.Inventory.Weapons.GetContainsItems().FirstOrDefault();
            bot.WeaponsContainer.SetCurrentWeapon(defaultWeapon);

            _botSpawner.SpawnAreaBot(bot);
            _botMediator.AddBot(bot);
        }

        private void CreateWayBots()
        {
            // Each group's point count sets its bot count: groups of 3 and 2 points produce 5 way
            // bots split into two groups.
            var wayPointsGroups = _spawnPointProvider.GetAllWayPointsGroups();

            foreach (var wayPointsGroup in wayPointsGroups)
            {
                var bots = new List<IBot>();

                for (var i = 0; i < wayPointsGroup.Count; i++)
                {
                    var bot = _botFactory.CreateBot(EBotPolygonType.WayBot);
                    _botBuilder.BuildPolygonBot(bot, BotsSkinName);
                    // Way bots join the mediator as they are built, but are configured and spawned
                    // together as one BotsPolygonWayPointsGroup after the inner loop.
                    _botMediator.AddBot(bot);
                    bots.Add(bot);
                }
                
                var botsGroup = new BotsPolygonWayPointsGroup(wayPointsGroup, bots);
                _botSpawner.ConfigureWayBotsGroupRespawn(botsGroup);
                _botSpawner.SpawnWayBotsGroup(botsGroup);
            }
        }

        /// <summary>
        /// Handles the local player's own death. The window FSM is sent to NothingWindow first; in
        /// GameWindowFsm that state unlocks input, so the input lock further down must follow it
        /// for the lock to stay in effect.
        /// </summary>
        private void PlayerModelOnDie(EHitType hitType, EDamageType damageType, EWeaponType weaponType, int damageOwnerId, int weaponId, int[] assists)
        {
            _windowFsm.Advance(EGameWindowType.NothingWindow);
            _localPlayer.Die();

            // Null-conditional: with no RPC controller the broadcast is skipped, while the local
            // hiding and fade still run.
            _localPlayer.NetworkContainer.NetworkRpcController?.RPC(RpcOnPlayerDieName, ERPCTargets.All,
                (int) weaponType, (int) hitType, (int) damageType,  damageOwnerId, weaponId, assists);
            
            _hudController.DeactivateHudRoot();
            _inputController.SetInputLockState(true);
            _localPlayer.AvatarsContainer.AvatarController.SetVisible(false);
            _localPlayer.AvatarsContainer.AvatarController.SetCollisionState(false);
            _localPlayer.WeaponsContainer.SetWeaponsVisibleState(false);
            // Completion of the fade calls OnFinishScreenFade, which performs the respawn.
            _screenFadeController.BeginFastFade(OnFinishScreenFade, false);
        }
        
        /// <summary>
        /// If the round has ended, returns early and leaves the player hidden, input locked, HUD
        /// off and the fade unfinished; otherwise it respawns at the stored point and restores each
        /// of these.
        /// </summary>
        private void OnFinishScreenFade()
        {
            if (!_gameRoundController.RoundInProgress)
                return;
            
            _playerSpawner.SpawnPlayer(_localPlayer, _playerSpawnPoint, false);
            // Clears any aim carried over from before death; the null check covers having no
            // current weapon.
            _localPlayer.WeaponsContainer.CurrentWeapon?.AimBehavior.StopAim();
            _inputController.SetInputLockState(false);
            _hudController.ActivateHudRoot();
            _screenFadeController.FinishFastFade(null);
        }

        /// <summary>
        /// Per-frame tick forwarded to inventory operations and the player info controller, both of
        /// which Initialize creates.
        /// </summary>
        public void CustomUpdate(float deltaTime)
        {
            _inventoryOperations.CustomUpdate(deltaTime);
            _playerInfoController.CustomUpdate(deltaTime);
        }

        /// <summary>
        /// Undoes the death subscription made in Initialize and disposes the inventory operations
        /// it created.
        /// </summary>
        public void Dispose()
        {
            _localPlayer.Model.OnDie -= PlayerModelOnDie;
            _inventoryOperations.Dispose();
        }
    }
}
