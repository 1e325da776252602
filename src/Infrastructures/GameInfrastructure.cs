/*
 * Sets up and tears down the in-match game scene around one private Zenject container that first
 * receives the shared services. Initialization binds the game-scene controllers, factories and
 * data providers as singletons and attaches scene views from GameMonoBehaviorStorage. It then
 * loads JSON data, builds and initializes everything that needs the local player, wires the exit
 * and disconnect handling, sends battle-start analytics and registers the per-frame objects with
 * UnityEventMediator. Any exception during that sequence disconnects and returns to the Login
 * scene. Dispose undoes the wiring by unsubscribing the update handlers and disposing the
 * singletons it resolves again from the same container.
 */
using System;
using Engine.Extensions.AudioController.Controllers;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Controllers;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.Extensions.WindowController.Controllers;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using Engine.Infrastructure;
using Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using Engine.LBV.Controllers;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.ABTests.Implementations;
using General.ABTests.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.DailyTasks.General.Controllers;
using General.DailyTasks.General.Interfaces;
using General.Enums;
using General.GameStatistic.Controllers;
using General.GameStatistic.Enums;
using General.GameStatistic.Interfaces;
using General.Interfaces.EntitiesBuilders;
using General.MessageBox.Controllers;
using General.MessageBox.Interfaces;
using General.Offerwall.Common.Controllers;
using General.Offerwall.Common.Interfaces;
using General.Offerwall.Storage.Controllers;
using General.Offerwall.Storage.Interfaces;
using General.PlayerSettings.Controllers;
using General.PlayerSettings.Interfaces;
using General.Pool;
using General.Pool.Interfaces;
using General.ScreenFade.Controllers;
using General.ScreenFade.Interfaces;
using General.SettingsWindow.Controllers;
using General.SettingsWindow.Interfaces;
using General.UiUtility;
using General.ViewFilterDataProvider.Implementations;
using General.ViewFilterDataProvider.Interfaces;
using General.ViewFilterSettingsSetter.Implementations;
using General.ViewFilterSettingsSetter.Interfaces;
using General.WindowFSM.Controllers;
using GameCore.Common.CameraSettings.Interfaces;
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Implementations;
using GameCore.Game.Common.Barrels.BarrelsInfoDataProvider.Interfaces;
using GameCore.Game.Common.Barrels.Implementations;
using GameCore.Game.Common.Barrels.Interfaces;
using GameCore.Game.Common.BattlePerfomace.Controllers;
using GameCore.Game.Common.BattlePerfomace.Interfaces;
using GameCore.Game.Common.BattleResults.Controllers;
using GameCore.Game.Common.BattleResults.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Controllers;
using GameCore.Game.Common.CameraControllerSwitcher.Controllers.Builders;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.CameraSettings.Controllers;
using GameCore.Game.Common.CameraShaker.Controllers;
using GameCore.Game.Common.CameraShaker.Interfaces;
using GameCore.Game.Common.CameraShaker.Views;
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Controllers;
using GameCore.Game.Common.Characters.Bots.BotManagerUi.Interfaces;
using GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Implementations;
using GameCore.Game.Common.Characters.Bots.BotsDispersionDataProvider.Interfaces;
using GameCore.Game.Common.Characters.Bots.Implementations;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.Bots.Sync;
using GameCore.Game.Common.Characters.Bots.Sync.Interfaces;
using GameCore.Game.Common.Characters.CharacterEvents;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers.Builders;
using GameCore.Game.Common.Characters.Containers.Builders.Interfaces;
using GameCore.Game.Common.Characters.Decals;
using GameCore.Game.Common.Characters.Decals.Interfaces;
using GameCore.Game.Common.Characters.Player.Controller;
using GameCore.Game.Common.Characters.Player.Controller.Builders;
using GameCore.Game.Common.Characters.Player.Controller.Factories;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces.Builders;
using GameCore.Game.Common.Characters.Player.Interfaces.Factories;
using GameCore.Game.Common.CrosshairHit.Controllers;
using GameCore.Game.Common.CrosshairHit.Interfaces;
using GameCore.Game.Common.DamageIndicator.Controllers;
using GameCore.Game.Common.DropItems.Implementations;
using GameCore.Game.Common.DropItems.Interfaces;
using GameCore.Game.Common.EntitiesBuilders.Builders;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.FollowingCamera.Controllers;
using GameCore.Game.Common.FollowingCamera.Interfaces;
using GameCore.Game.Common.FollowingCamera.Views;
using GameCore.Game.Common.GameEventsInfo.Controllers;
using GameCore.Game.Common.GameEventsInfo.Interfaces;
using GameCore.Game.Common.GameObjectParentStorage.Controllers;
using GameCore.Game.Common.GameObjectParentStorage.Interfaces;
using GameCore.Game.Common.GameRound.Controller;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.GameSceneLogic.Controllers;
using GameCore.Game.Common.GameSceneLogic.Interfaces;
using GameCore.Game.Common.GameTimeProvider;
using GameCore.Game.Common.HudController.Controllers;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Controllers;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.Interfaces;
using GameCore.Game.Common.Inventory.AidKits.Controllers;
using GameCore.Game.Common.Inventory.AidKits.Interfaces;
using GameCore.Game.Common.Inventory.Ammo.Controllers;
using GameCore.Game.Common.Inventory.Ammo.Interfaces;
using GameCore.Game.Common.Inventory.Armor.Controllers;
using GameCore.Game.Common.Inventory.Armor.Interfaces;
using GameCore.Game.Common.Inventory.Bullets;
using GameCore.Game.Common.Inventory.Bullets.Interfaces;
using GameCore.Game.Common.Inventory.Grenade.Controllers;
using GameCore.Game.Common.Inventory.Grenade.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.Controllers;
using GameCore.Game.Common.Inventory.InventoryWindow.Interfaces;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Implementations;
using GameCore.Game.Common.Inventory.InventoryWindow.TakeBackpackWindow.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Implementations;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Common.KillCamera.Controller;
using GameCore.Game.Common.KillCamera.Interface;
using GameCore.Game.Common.Map.FullScreen.Controllers;
using GameCore.Game.Common.Map.FullScreen.Interfaces;
using GameCore.Game.Common.Map.Radar.Controller;
using GameCore.Game.Common.Map.Radar.Interfaces;
using GameCore.Game.Common.PlayersTable.Controllers;
using GameCore.Game.Common.PlayersTable.Interfaces;
using GameCore.Game.Common.SpawnPoints.Containers;
using GameCore.Game.Common.SpawnPoints.Containers.Interfaces;
using GameCore.Game.Common.SpawnPoints.Controllers;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Common.TabMenu.Controllers;
using GameCore.Game.Common.TabMenu.Interfaces;
using GameCore.Game.Common.UiLayoutDataProvider.Implementations;
using GameCore.Game.Common.UiLayoutDataProvider.Interfaces;
using GameCore.Game.Common.WalkingCamera.Controllers;
using GameCore.Game.Common.WalkingCamera.Interfaces;
using GameCore.Game.Common.WalkingCamera.View;
using GameCore.Game.Survival.AliveCounterBehavior.Implementations;
using GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using GameCore.Game.Survival.DeathArea.Controllers;
using GameCore.Game.Survival.DeathArea.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Controllers.Factories;
using GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using GameCore.Game.Survival.SpawnPoints.Controllers;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using GameCore.Lobby.IconsDataProvider.Controllers;
using GameCore.Lobby.IconsDataProvider.Interfaces;
using GameCore.Lobby.MapInfoDataProvider.Controllers;
using GameCore.Lobby.MapInfoDataProvider.Interfaces;
using GameCore.Login.Controllers;
using GameCore.Login.Interfaces;
using GameCore.Shared;
using Infrastructures.MonoBehaviorStorages;
using Network.Interfaces;
using Shared.Interfaces;
using UnityEngine;
using Zenject;
using IAudioControllerBuilder = GameCore.Lobby.EntitiesBuilders.Interfaces.IAudioControllerBuilder;
using AudioControllerBuilder = GameCore.Lobby.EntitiesBuilders.Builders.AudioControllerBuilder;


namespace Infrastructures
{
    /// <summary>
    /// The class holds no field per service. Because every type here is bound AsSingle, each
    /// Resolve on the container returns the one instance that Initialization configured, which is
    /// how Dispose and the event handlers reach the same objects later.
    /// </summary>
    public class GameInfrastructure : InfrastructureTemplate
    {
        #region --Set in Constructor--
        /// <summary>
        /// Scene-local container, created in the constructor and filled first by
        /// sharedContainer.Inject, then by the bindings in Initialization. Zenject's AsSingle
        /// bindings build their instance on the first Resolve, directly or as a dependency, and
        /// return that same instance afterwards.
        /// </summary>
        private readonly DiContainer _container;
        /// <summary>
        /// The shared container passed to the constructor, kept beside the scene container it
        /// populated.
        /// </summary>
        private readonly SharedContainer _sharedContainer;
        #endregion
        
        #region --Set in Initialization--
        /// <summary>
        /// Mode-specific state built near the end of Initialization from the room's game mode, then
        /// registered with UnityEventMediator and disposed in Dispose. It stays null if
        /// Initialization throws before that point, and Dispose reaches it through ?. for that
        /// case.
        /// </summary>
        private IGameModeState _currentGameModeState;
        #endregion

        /// <summary>
        /// The base template receives the IUnityAPI resolved from the shared container, so that
        /// service must already be bound there before construction. Services that Initialization
        /// and Dispose resolve but never bind in this file rely on what Inject supplied before
        /// Initialization runs. These include IPlayerPrefsSecure, SharedData, INetworkConnector,
        /// ISceneNavigation, IAnalyticsEvents and INetworkRoomDataProvider.
        /// </summary>
        public GameInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();
            _sharedContainer = sharedContainer;
            sharedContainer.Inject(_container);
        }

        /// <summary>
        /// Runs setup in a fixed order: bind types, attach views, load data, run builders, run
        /// Initialize calls, hook events, then register updatables. Each phase works on singletons
        /// that the earlier phases already configured. The local player created midway is passed to
        /// most builders and initializers, so anything that takes it must stay after
        /// BuildLocalPlayer.
        /// </summary>
        public override void Initialization()
        {
            // The whole setup shares one try, so a failure at any step leads to the catch block's
            // disconnect and return to Login rather than a partly built scene left running.
            try
            {
                // Unity's FindObjectOfType returns null when no GameMonoBehaviorStorage is active
                // in the loaded scenes. The first property read on it further down would then
                // throw and go to the catch block.
                var gameMonoBehaviorStorage = UnityEngine.Object.FindObjectOfType<GameMonoBehaviorStorage>();

                // Built by hand instead of through a type binding, using the IPlayerPrefsSecure
                // from the injected services. Its contents are read later by the Load call placed
                // just before the JSON loads.
                CurrencyStorage<ECurrencyType> currencyStorage = new CurrencyStorage<ECurrencyType>(_container.Resolve<IPlayerPrefsSecure>());
                
                // FromInstance binds this exact object, so every later Resolve of the currency
                // interface gets the storage created above rather than a new one.
                _container.Bind<ICurrencyStorage<ECurrencyType>>().FromInstance(currencyStorage);
                
                // Makes the scene's storage resolvable from the container for classes that depend
                // on it. The view fields are still handed out explicitly in the Bind calls below.
                _container.Bind<GameMonoBehaviorStorage>().FromInstance(gameMonoBehaviorStorage);
                
                // From here on, the lines only register interface-to-type mappings. With AsSingle,
                // Zenject builds each type on first resolution, so the order of these Bind lines
                // does not set construction order; the Resolve calls further down do.
                _container.Bind<IAudioController2D>().To<AudioController2D>().AsSingle();
                _container.Bind<IAudioController3D>().To<AudioController3D>().AsSingle();
                _container.Bind<IAudioController>().To<SimpleAudioController>().AsSingle();
                
                // The mediator belongs to the base template. Binding that same object lets
                // container-built classes share the mediator this method registers updatables with
                // at the end.
                _container.Bind<IUnityEventMediator>().FromInstance(UnityEventMediator);
                
                _container.Bind<IInputController>().To<InputController>().AsSingle();

                _container.Bind<IPlayerFactory>().To<PlayerFactory>().AsSingle();
                _container.Bind<IPlayerViewsFactory>().To<PlayerViewsFactory>().AsSingle();
                // PlayerBuilderGame is the implementation behind IPlayerBuilder in this scene. The
                // same singleton builds the local player and later receives its own Initialize
                // call.
                _container.Bind<IPlayerBuilder>().To<PlayerBuilderGame>().AsSingle();
                
                _container.Bind<ICharactersStorage>().To<CharactersStorage>().AsSingle();
                
                _container.Bind<ICharacterEvents>().To<CharacterEvents>().AsSingle();
                _container.Bind<ICharacterEventsBinder>().To<CharacterEventBinder>().AsSingle();

                _container.Bind<IAvatarsContainerBuilder>().To<AvatarsContainerBuilder>().AsSingle();
                _container.Bind<IPlayerNetworkContainerBuilder>().To<PlayerNetworkContainerBuilder>().AsSingle();
                
                _container.Bind<IPlayerSpawnerBehavior>().To<PlayerSpawnerBehaviorGame>().AsSingle();

                _container.Bind<IDecalController>().To<DecalController>().AsSingle();
                _container.Bind<IPoolWrapper>().To<PoolWrapper>().AsSingle();

                _container.Bind<IGameSceneLogic>().To<GameSceneLogic>().AsSingle();

                _container.Bind<IGameObjectParentStorage>().To<GameObjectParentStorage>().AsSingle();

                _container.Bind<IPlayersTableController>().To<PlayersTableController>().AsSingle();

                _container.Bind<IGameEventsInfoController>().To<GameEventsInfoController>().AsSingle();

                _container.Bind<IScreenFadeController>().To<ScreenFadeController>().AsSingle();

                _container.Bind<IHudController>().To<HudController>().AsSingle();

                _container.Bind<IMessageBox>().To<MessageBoxController>().AsSingle();

                // Two round controllers are bound. Each gets its own timer view, both get GameOver
                // on exit, both are disposed, and analytics treats the round as running while
                // either reports RoundInProgress.
                _container.Bind<IGameRoundController>().To<GameRoundController>().AsSingle();
                _container.Bind<IGameRoundLandingAreaController>().To<GameRoundLandingAreaController>().AsSingle();

                _container.Bind<IGameSceneBuilder>().To<GameSceneBuilder>().AsSingle();
                _container.Bind<IMapInfoDataProvider>().To<MapInfoDataProvider>().AsSingle();
                
                _container.Bind<ICameraSettings>().To<GameCameraSettings>().AsSingle();
                
                // The switcher and its builder are separate singletons. Only the builder is
                // initialized, with the player and FirstPerson, while Dispose disposes both of
                // them.
                _container.Bind<ICameraControllerSwitcher>().To<CameraControllerSwitcher>().AsSingle();
                _container.Bind<ICameraControllerSwitcherBuilder>().To<CameraControllerSwitcherBuilder>().AsSingle();

                _container.Bind<IParachuteFactory>().To<ParachuteFactory>().AsSingle();

                // The bot types are bound together. The sync sender and receiver bound below get
                // their event hookups in the setup phase, and the sender is also registered for
                // per-frame updates.
                _container.Bind<IBotFactory>().To<BotFactory>().AsSingle();
                _container.Bind<IBotViewsFactory>().To<BotViewsFactory>().AsSingle();
                _container.Bind<IBotSpawner>().To<BotSpawner>().AsSingle();
                _container.Bind<IBotManager>().To<BotManager>().AsSingle();
                _container.Bind<IBotBuilder>().To<BotBuilder>().AsSingle();
                _container.Bind<IBotMediator>().To<BotMediator>().AsSingle();
                _container.Bind<IBotNamesProvider>().To<BotNamesProvider>().AsSingle();
                
                _container.Bind<IBotManagerUi>().To<BotManagerUiController>().AsSingle();
                
                _container.Bind<ITabMenuController>().To<TabMenuController>().AsSingle();

                // Sender and receiver are paired. BindSendEvents and BindReceiveEvents run once
                // during setup, and Dispose disposes both.
                _container.Bind<IBotSyncSender>().To<BotSyncSender>().AsSingle();
                _container.Bind<IBotSyncReceiver>().To<BotSyncReceiver>().AsSingle();
                
                // The drop item sync manager is initialized after its parent object is created,
                // and both it and the mediator are disposed at teardown.
                _container.Bind<IDropItemFactory>().To<DropItemFactory>().AsSingle();
                _container.Bind<IDropItemSyncManager>().To<DropItemSyncManager>().AsSingle();
                _container.Bind<IDropItemMediator>().To<DropItemMediator>().AsSingle();
                _container.Bind<IDropItemSpawner>().To<DropItemSpawner>().AsSingle();
                
                _container.Bind<IBattleResultsController>().To<BattleResultsController>().AsSingle();
                _container.Bind<IBattleResultsPerson>().To<BattleResultsPersonController>().AsSingle();

                _container.Bind<IAidKitsDataProvider>().To<AidKitsDataProvider>().AsSingle();
                _container.Bind<IAidKitsFactory>().To<AidKitsFactory>().AsSingle();
                
                _container.Bind<IAmmoDataProvider>().To<AmmoDataProvider>().AsSingle();
                _container.Bind<IAmmoFactory>().To<AmmoFactory>().AsSingle();
                
                _container.Bind<IArmorController>().To<ArmorController>().AsSingle();
                _container.Bind<IArmorDataProvider>().To<ArmorDataProvider>().AsSingle();
                _container.Bind<IArmorFactory>().To<ArmorFactory>().AsSingle();

                _container.Bind<IBulletFactory>().To<BulletFactory>().AsSingle();
                
                _container.Bind<IGrenadeDataProvider>().To<GrenadeDataProvider>().AsSingle();
                _container.Bind<IGrenadeFactory>().To<GrenadeFactory>().AsSingle();
                
                _container.Bind<IInventoryFactory>().To<InventoryFactory>().AsSingle();
                _container.Bind<IInventoryItemFactory>().To<InventoryItemFactory>().AsSingle();
                
                _container.Bind<IWeaponDataProvider>().To<WeaponDataProvider>().AsSingle();
                _container.Bind<IWeaponFactory>().To<WeaponFactory>().AsSingle();
                _container.Bind<IWeaponsContainerBuilder>().To<WeaponsContainerBuilder>().AsSingle();
                
                _container.Bind<IWeaponSelectorBuilder>().To<WeaponSelectorBuilder>().AsSingle();
                
                _container.Bind<IInventoryWindow>().To<InventoryWindowController>().AsSingle();
                _container.Bind<ITakeBackpackWindowController>().To<TakeBackpackWindowController>().AsSingle();

                _container.Bind<ICrosshairHitController>().To<CrosshairHitController>().AsSingle();
                
                _container.Bind<ICameraShaker>().To<CameraShaker>().AsSingle();

                _container.Bind<IAliveCounterBehavior>().To<AliveCounterBehavior>().AsSingle();
                
                // Five spawn-point providers are bound here and each gets a view from the storage.
                // The barrels provider is bound further down, and the container singleton is
                // initialized only after the views are attached.
                _container.Bind<ISpawnPointProviderPlayer>().To<SpawnPointProviderPlayerController>().AsSingle();
                _container.Bind<ISpawnPointProviderDropItem>().To<SpawnPointProviderDropItemController>().AsSingle();
                _container.Bind<ISpawnPointProviderAirplane>().To<SpawnPointProviderAirplaneController>().AsSingle();
                _container.Bind<ISpawnPointProviderLandingArea>().To<SpawnPointProviderLandingAreaController>().AsSingle();
                _container.Bind<ISpawnPointProviderWalkingCamera>().To<SpawnPointProviderWalkingCameraController>().AsSingle();
                _container.Bind<ISpawnPointProvidersContainer>().To<SpawnPointProvidersContainer>().AsSingle();

                _container.Bind<IBattlePerfomanceController>().To<BattlePerfomanceController>().AsSingle();

                _container.Bind<IDeathAreaController>().To<DeathAreaController>().AsSingle();

                _container.Bind<IRadar>().To<RadarController>().AsSingle();
                _container.Bind<IFullScreenMap>().To<FullScreenMapController>().AsSingle();

                _container.Bind<IBotsDispersionDataProvider>().To<BotsDispersionDataProvider>().AsSingle();

                _container.Bind<IWeaponDefaultSelector>().To<WeaponDefaultSelector>().AsSingle();

                _container.Bind<IKillCameraController>().To<KillCameraController>().AsSingle();

                _container.Bind<IWalkingCamera>().To<WalkingCameraController>().AsSingle();
   
                _container.Bind<IFollowingCamera>().To<FollowingCameraController>().AsSingle();

                _container.Bind<IUiLayoutDataProvider>().To<UiLayoutDataProvider>().AsSingle();
                
                _container.Bind<IDamageIndicator>().To<DamageIndicatorController>().AsSingle();

                _container.Bind<IHudControllerBuilder>().To<HudControllerBuilderGame>().AsSingle();
                _container.Bind<INetworkDisconnectBuilder>().To<GameNetworkRulesBuilder>().AsSingle();
                
                _container.Bind<IWindowControllerBuilder>().To<WindowControllerBuilderGame>().AsSingle();

                // Through the aliases at the top of the file, these names refer to the lobby's
                // audio builder interface and class, not the engine's audio controller types.
                _container.Bind<IAudioControllerBuilder>().To<AudioControllerBuilder>().AsSingle();

                _container.Bind<IDisconnectEventBuilder>().To<DisconnectEventBuilder>().AsSingle();

                _container.Bind<IGameModeStateBuilder>().To<GameModeStateBuilder>().AsSingle();

                _container.Bind<ITabMenuBuilder>().To<TabMenuBuilder>().AsSingle();

                _container.Bind<IWalkingCameraBuilder>().To<WalkingCameraBuilder>().AsSingle();

                _container.Bind<IUiLayoutDataProviderBuilder>().To<UiLayoutDataProviderBuilder>().AsSingle();

                _container.Bind<IMapBuilder>().To<MapBuilder>().AsSingle();

                _container.Bind<IDeathAreaDataProvider>().To<DeathAreaDataProvider>().AsSingle();

                _container.Bind<INicknameValidator>().To<NicknameValidator>().AsSingle();
                
                _container.Bind<IDailyTasksDataProvider>().To<DailyTasksDataProvider>().AsSingle();
                _container.Bind<IDailyTasksProgressStorage>().To<DailyTasksProgressStorage>().AsSingle();
                
                _container.Bind<IUiUtility>().To<UiUtility>().AsSingle();
                
                _container.Bind<IPlayerKillsAndDeathsSaver>().To<PlayerKillsAndDeathsSaver>().AsSingle();

                _container.Bind<IOfferwallController>().To<OfferwallController>().AsSingle();
                _container.Bind<IOfferwallExternalDataProvider>().To<OfferwallExternalDataProvider>().AsSingle();
                _container.Bind<IOfferwallInternalDataProvider>().To<OfferwallInternalDataProvider>().AsSingle();
                _container.Bind<IOfferwallStorage>().To<OfferwallStorage>().AsSingle();

                _container.Bind<IIconsDataProvider>().To<IconsDataProvider>().AsSingle();
                
                _container.Bind<IOfferwallWindowController>().To<OfferwallWindowController>().AsSingle();

                _container.Bind<IPlayerSettingsDataProvider>().To<PlayerSettingsDataProvider>().AsSingle();

                _container.Bind<IOfferwallInfoController>().To<OfferwallInfoControllerGame>().AsSingle();

                _container.Bind<IBattleResultsBuilder>().To<BattleResultsBuilder>().AsSingle();

                _container.Bind<IGameTimeProvider>().To<GameTimeProvider>().AsSingle();

                // The barrel types are bound together. The provider gets a view, the info provider
                // loads its JSON, the sync manager is initialized, and storage and sync manager
                // are disposed at teardown.
                _container.Bind<IBarrelsInfoDataProvider>().To<BarrelsInfoDataProvider>().AsSingle();
                _container.Bind<IBarrelsFactory>().To<BarrelsFactory>().AsSingle();
                _container.Bind<IBarrelsStorage>().To<BarrelsStorage>().AsSingle();
                _container.Bind<ISpawnPointProviderBarrels>().To<SpawnPointProviderBarrelsController>().AsSingle();
                _container.Bind<IBarrelsSpawner>().To<BarrelsSpawner>().AsSingle();
                _container.Bind<IBarrelsSyncManager>().To<BarrelsSyncManager>().AsSingle();

                _container.Bind<IGameStatisticStorage>().To<GameStatisticStorage>().AsSingle();

                _container.Bind<IABTestFirstDropItemGoodWeapon>().To<ABTestFirstDropItemGoodWeapon>().AsSingle();

                _container.Bind<IViewFilterDataProvider>().To<ViewFilterDataProvider>().AsSingle();
                _container.Bind<IViewFilterSettingsSetter>().To<ViewFilterSettingsSetter>().AsSingle();
                
                // The general and controls settings controllers each receive a view. Only the
                // general one gets an Initialize call, while Dispose disposes both.
                _container.Bind<ISettingsGeneralController>().To<SettingsGeneralController>().AsSingle();
                _container.Bind<ISettingsControlsController>().To<SettingsControlsController>().AsSingle();
                
                _container.Bind<IWindowFSMBuilder>().To<WindowFSMBuilderGame>().AsSingle();
                // The window controller is created directly and bound FromInstance so that the
                // GameWindowFsm below can receive it right away through Resolve.
                _container.Bind<IWindowController<EGameWindowType>>().FromInstance(new WindowControllerAdvanced<EGameWindowType>());
                
                // GameWindowFsm is constructed from two Resolve calls, so IWindowController and
                // IInputController must already be bound at this point. Resolving IInputController
                // here creates its singleton before its view is attached in the next statement.
                _container
                    .Bind<IWindowFSM<EGameWindowType>>()
                    .FromInstance(new GameWindowFsm
                    (
                        _container.Resolve<IWindowController<EGameWindowType>>(),
                        _container.Resolve<IInputController>()
                    ));
                
                // Each Bind here attaches a scene view from the storage to its controller
                // singleton. These calls come before any LoadData, Build or Initialize below, so
                // the controllers already hold their views when the later phases run.
                _container.Resolve<IInputController>().Bind(gameMonoBehaviorStorage.InputControllerView);
                _container.Resolve<IGameSceneLogic>().Bind(gameMonoBehaviorStorage.GameSceneLogicView);
                
                _container.Resolve<IPlayersTableController>().Bind(gameMonoBehaviorStorage.PlayersTableControllerView);
                _container.Resolve<IGameEventsInfoController>().Bind(gameMonoBehaviorStorage.GameEventsInfoView);
                
                _container.Resolve<IDecalController>().Bind(gameMonoBehaviorStorage.DecalControllerView);
                
                _container.Resolve<IScreenFadeController>().Bind(gameMonoBehaviorStorage.ScreenFadeView);
                
                _container.Resolve<IHudController>().Bind(gameMonoBehaviorStorage.HudControllerView);
                
                _container.Resolve<IMessageBox>().Bind(gameMonoBehaviorStorage.MessageBoxControllerView);
                
                // Each round controller gets its own timer view from the storage: one for the main
                // round and one for the landing-area round.
                _container.Resolve<IGameRoundController>().Bind(gameMonoBehaviorStorage.GameRoundTimerView);
                _container.Resolve<IGameRoundLandingAreaController>().Bind(gameMonoBehaviorStorage.GameRoundLandingAreaTimerView);
                
                _container.Resolve<ITabMenuController>().Bind(gameMonoBehaviorStorage.TabMenuControllerView);
                
                _container.Resolve<IBattleResultsController>().Bind(gameMonoBehaviorStorage.BattleResultsView);
                _container.Resolve<IBattleResultsPerson>().Bind(gameMonoBehaviorStorage.BattleResultsPersonView);

                _container.Resolve<IInventoryWindow>().Bind(gameMonoBehaviorStorage.InventoryWindowView);
                _container.Resolve<ITakeBackpackWindowController>().Bind(gameMonoBehaviorStorage.TakeBackpackWindowView);

                // The five spawn-point providers get their views here.
                // SpawnPointProvidersContainer.Initialize runs only after these calls.
                _container.Resolve<ISpawnPointProviderPlayer>().Bind(gameMonoBehaviorStorage.SpawnPointProviderPlayerView);
                _container.Resolve<ISpawnPointProviderLandingArea>().Bind(gameMonoBehaviorStorage.SpawnPointProviderLandingAreaView);
                _container.Resolve<ISpawnPointProviderDropItem>().Bind(gameMonoBehaviorStorage.SpawnPointProviderDropItemView);
                _container.Resolve<ISpawnPointProviderAirplane>().Bind(gameMonoBehaviorStorage.SpawnPointProviderAirplaneView);
                _container.Resolve<ISpawnPointProviderWalkingCamera>().Bind(gameMonoBehaviorStorage.SpawnPointProviderWalkingCameraView);
                
                _container.Resolve<IRadar>().Bind(gameMonoBehaviorStorage.RadarView);
                _container.Resolve<IFullScreenMap>().Bind(gameMonoBehaviorStorage.FullScreenMapView);

                _container.Resolve<IKillCameraController>().Bind(gameMonoBehaviorStorage.KillCameraView);
                
                // These three camera views are not taken from the storage. They are added as new
                // components to the GameObject of Camera.main, which is null when no enabled
                // camera is tagged MainCamera. In that case the call throws into the catch block.
                // Each run of Initialization adds a new set of these components.
                _container.Resolve<ICameraShaker>().Bind(Camera.main.gameObject.AddComponent<CameraShakerView>());
                _container.Resolve<IWalkingCamera>().Bind(Camera.main.gameObject.AddComponent<WalkingCameraView>());
                _container.Resolve<IFollowingCamera>().Bind(Camera.main.gameObject.AddComponent<FollowingCameraView>());

                _container.Resolve<IDamageIndicator>().Bind(gameMonoBehaviorStorage.DamageIndicatorView);

                _container.Resolve<IBotManagerUi>().Bind(gameMonoBehaviorStorage.BotManagerUiView);
                
                _container.Resolve<ISettingsGeneralController>().Bind(gameMonoBehaviorStorage.SettingsGeneralView);
                _container.Resolve<ISettingsControlsController>().Bind(gameMonoBehaviorStorage.SettingsControlsView);
                
                _container.Resolve<IOfferwallWindowController>().Bind(gameMonoBehaviorStorage.OfferwallWindowView);
                _container.Resolve<IOfferwallInfoController>().Bind(gameMonoBehaviorStorage.OfferwallInfoGameView);
                
                _container.Resolve<ISpawnPointProviderBarrels>().Bind(gameMonoBehaviorStorage.SpawnPointProviderBarrelsView);

                // Resolved once and used twice further down: once for the analytics battle data
                // and once to choose which game mode state to build.
                var networkRoomDataProvider = _container.Resolve<INetworkRoomDataProvider<EGameMode>>();
                // Supplies the skin name and nickname that the local player is built from.
                var sharedData = _container.Resolve<SharedData>();
                
                // The currency storage created by hand at the start is loaded before any builder
                // or initializer runs.
                _container.Resolve<ICurrencyStorage<ECurrencyType>>().Load();
                
                // Each data provider reads its JSON from the given path. All of these loads run
                // before the builders and Initialize calls below, so the data is in place when
                // those steps run. The external offerwall provider is the one call with no path.
                _container.Resolve<IWeaponDataProvider>().LoadData("Jsons/Weapons");
                _container.Resolve<IMapInfoDataProvider>().LoadData("Jsons/MapsInfo");
                _container.Resolve<IAmmoDataProvider>().LoadData("Jsons/Ammo");
                _container.Resolve<IDeathAreaDataProvider>().LoadData("Jsons/DeathArea");
                _container.Resolve<IBotNamesProvider>().LoadData("Jsons/BotNames");
                _container.Resolve<IUiLayoutDataProvider>().LoadData("Jsons/UiLayout/");
                _container.Resolve<IBotsDispersionDataProvider>().LoadData("Jsons/BotsDispersions");
                _container.Resolve<IDailyTasksDataProvider>().LoadData("Jsons/DailyTasks");
                _container.Resolve<IAidKitsDataProvider>().LoadData("Jsons/AidKits");
                _container.Resolve<IArmorDataProvider>().LoadData("Jsons/Armor");
                _container.Resolve<IOfferwallExternalDataProvider>().LoadData();
                _container.Resolve<IOfferwallInternalDataProvider>().LoadData("Jsons/Offerwall");
                _container.Resolve<IGrenadeDataProvider>().LoadData("Jsons/Grenade");
                _container.Resolve<IBarrelsInfoDataProvider>().LoadData("Jsons/Barrels");
                _container.Resolve<IViewFilterDataProvider>().LoadData("Jsons/ViewFilter");
                // IABTestsInternalDataProvider is not bound in this file, so it is resolved from
                // the services supplied by Inject.
                _container.Resolve<IABTestsInternalDataProvider>().LoadData("Jsons/ABTests");
                
                _container.Resolve<IGameEventsInfoController>().LoadGameEventIcons();
                
                // Player settings and game statistics are loaded here. The statistics storage
                // receives the GameStart increment after setup.
                _container.Resolve<IPlayerSettingsDataProvider>().Load();

                _container.Resolve<IGameStatisticStorage>().Load();
                
                // The lobby audio builder runs once here, and Dispose later disposes it along with
                // IAudioController.
                _container.Resolve<IAudioControllerBuilder>().Build();
                
                // Initialized only after all five provider views were attached above.
                var spawnPointProvidersContainer = _container.Resolve<ISpawnPointProvidersContainer>();
                spawnPointProvidersContainer.Initialize();

                var playerBuilder = _container.Resolve<IPlayerBuilder>();

                // Creates the local player's GameObject with the skin name from SharedData. The
                // builder then turns it and the nickname into the player object that most builders
                // and initializers below receive.
                var goLocalPlayer = _container.Resolve<IPlayerViewsFactory>().CreateLocalViewNetwork(sharedData.SkinName);

                var player = playerBuilder.BuildLocalPlayer(sharedData.PlayerNickname, goLocalPlayer);

                // Both map corners are read once and handed to the map builder, which takes the
                // north-east position before the south-west one.
                var northEast = gameMonoBehaviorStorage.MapPointNorthEast.position;
                var southWest = gameMonoBehaviorStorage.MapPointSouthWest.position;

                var gameObjectParentStorage = _container.Resolve<IGameObjectParentStorage>();
                // These named parent objects are created before the drop item and barrel sync
                // managers are initialized further down.
                gameObjectParentStorage.CreateGameObject("_BulletsParent");
                gameObjectParentStorage.CreateGameObject("_DropItemsParent");
                gameObjectParentStorage.CreateGameObject("_BarrelsParent");

                var botSyncSender = _container.Resolve<IBotSyncSender>();
                botSyncSender.BindSendEvents();
                
                var botSyncReceiver = _container.Resolve<IBotSyncReceiver>();
                botSyncReceiver.BindReceiveEvents();

                // Character event wiring is bound here, ahead of the ICharacterEvents.Initialize
                // call in the Initialize phase.
                var characterEventsController = _container.Resolve<ICharacterEventsBinder>();
                characterEventsController.Bind();
                
                // The builder phase starts here. The HUD, disconnect, weapon selector, map and
                // kills-and-deaths builders take the local player, so they must run after
                // BuildLocalPlayer.
                var hudControllerBuilder = _container.Resolve<IHudControllerBuilder>();
                hudControllerBuilder.Build(player);

                // The disconnect builder receives the player now. Its Disconnect method is
                // installed as the network disconnect callback near the end of setup.
                var disconnectEventBuilder = _container.Resolve<IDisconnectEventBuilder>();
                disconnectEventBuilder.Build(player);

                var gameSceneBuilder = _container.Resolve<IGameSceneBuilder>();
                gameSceneBuilder.Build();

                var networkRulesBuilder = _container.Resolve<INetworkDisconnectBuilder>();
                networkRulesBuilder.Build();

                var windowControllerBuilder = _container.Resolve<IWindowControllerBuilder>();
                windowControllerBuilder.Build();

                var tabMenuBuilder = _container.Resolve<ITabMenuBuilder>();
                tabMenuBuilder.Build();
                
                var uiLayoutDataProviderBuilder = _container.Resolve<IUiLayoutDataProviderBuilder>();
                uiLayoutDataProviderBuilder.Build();

                // The weapon selector is built under the storage's WeaponSelectorParent transform
                // for this player.
                var weaponSelectorBuilder = _container.Resolve<IWeaponSelectorBuilder>();
                weaponSelectorBuilder.Build(player, gameMonoBehaviorStorage.WeaponSelectorParent);

                var mapBuilder = _container.Resolve<IMapBuilder>();
                mapBuilder.Build(player, northEast, southWest);

                var playerKillsAndDeathsSaver = _container.Resolve<IPlayerKillsAndDeathsSaver>();
                playerKillsAndDeathsSaver.Build(player);

                var battleResultsBuilder = _container.Resolve<IBattleResultsBuilder>();
                battleResultsBuilder.Build();
                
                // The window FSM builder runs last, after the window controller builder and the
                // other UI builders have run.
                var windowFSMBuilder = _container.Resolve<IWindowFSMBuilder>();
                windowFSMBuilder.Build();
                
                // The Initialize phase starts here. The inventory window receives the player's
                // Inventory, and the armor, kill camera, damage indicator and default weapon
                // selector receive the player itself.
                _container.Resolve<IGameTimeProvider>().Initialize();
                
                _container.Resolve<IPlayerBuilder>().Initialize();

                _container.Resolve<IDailyTasksProgressStorage>().Initialize();

                _container.Resolve<IInventoryWindow>().Initialize(player.Inventory);

                _container.Resolve<IArmorController>().Initialize(player);

                _container.Resolve<IAliveCounterBehavior>().Initialize();

                _container.Resolve<IKillCameraController>().Initialize(player);
                
                _container.Resolve<ICameraSettings>().Initialize();

                // The camera for the local player starts in FirstPerson mode.
                _container.Resolve<ICameraControllerSwitcherBuilder>().Initialize(player, ECameraControllerType.FirstPerson);
                
                _container.Resolve<IDamageIndicator>().Initialize(player);

                _container.Resolve<IWeaponDefaultSelector>().Initialize(player);

                _container.Resolve<IDropItemSyncManager>().Initialize();

                _container.Resolve<ICrosshairHitController>().Inititalize();

                _container.Resolve<ICharacterEvents>().Initialize();
                
                _container.Resolve<IBotManagerUi>().Initialize();

                _container.Resolve<ISettingsGeneralController>().Initialize();

                // The offerwall storage is initialized before the offerwall controller.
                _container.Resolve<IOfferwallStorage>().Initialize();
                _container.Resolve<IOfferwallController>().Initialize();

                _container.Resolve<IBarrelsSyncManager>().Initialize();

                _container.Resolve<IABTestFirstDropItemGoodWeapon>().Initialize();
                
                _container.Resolve<IViewFilterSettingsSetter>().Initialize();
                
                // When the battle results window opens, the disconnect callback installed further
                // down is replaced with null. From then on, the disconnect builder's Disconnect is
                // no longer the callback set on the observer.
                _container.Resolve<IBattleResultsController>().OnOpen += flag =>
                {
                    _container.Resolve<INetworkDiconnectObserver>().SetDisconnectCallback(null);
                };

                // Exit sequence: end both rounds, disconnect from the network and save daily task
                // progress, all before fading. The next scene is loaded and this infrastructure
                // disposed only in the fade's completion callback.
                _container.Resolve<IGameSceneLogic>().OnExit += delegate
                {
                    _container.Resolve<IGameRoundController>().GameOver();
                    
                    _container.Resolve<IGameRoundLandingAreaController>().GameOver();

                    _container.Resolve<INetworkConnector>().Disconnect();
                    
                    _container.Resolve<IDailyTasksProgressStorage>().SaveTasks();
                    
                    _container.Resolve<IScreenFadeController>().BeginFastFade(() =>
                    {
                        // HasData on the restart data controller chooses the target: true sends
                        // the flow to ESceneType.Loading, false to ESceneType.Login.
                        var sceneName =
                            _container.Resolve<ISharedRestartGameDataController>().HasData
                                ? ESceneType.Loading
                                : ESceneType.Login;
                        
                        _container.Resolve<ISceneNavigation<ESceneType>>().LoadSceneAsync(sceneName);
                        
                        // Dispose runs right after LoadSceneAsync has started the load, so
                        // teardown happens while the next scene is loading.
                        Dispose();
                        
                    }, false);
                };
                
                // Performance counting starts before the analytics setup that receives this
                // controller. The controller is also registered for updates.
                _container.Resolve<IBattlePerfomanceController>().StartPerfomanceCounting();
                
                // Installs the disconnect builder's Disconnect as the callback. The results
                // handler above clears it again when that window opens.
                _container.Resolve<INetworkDiconnectObserver>().SetDisconnectCallback(_container.Resolve<IDisconnectEventBuilder>().Disconnect);

                var analyticsEvents = _container.Resolve<IAnalyticsEvents>();

                var gameRoundController = _container.Resolve<IGameRoundController>();

                var gameRoundLandingAreaController = _container.Resolve<IGameRoundLandingAreaController>();

                var gameStatisticController = _container.Resolve<IGameStatisticStorage>();

                // The lambda is evaluated each time analytics calls it, so it reports the current
                // state. With the landing-area round running and the main round not, it returns
                // true; it returns false only when neither is running.
                analyticsEvents.InitializeGame(() => gameRoundController.RoundInProgress || gameRoundLandingAreaController.RoundInProgress,
                    _container.Resolve<IGameRoundController>(), _container.Resolve<IBattlePerfomanceController>(),_container.Resolve<ICharactersStorage>());
                
                analyticsEvents.SetCurrentScene(ESceneType.Game);
                
                analyticsEvents.BindGameEvents(player, _container.Resolve<ICharacterEvents>(),
                    _container.Resolve<ICharactersStorage>());

                // Battle data combines the network room name with the game mode from the room data
                // provider resolved earlier.
                analyticsEvents.SetBattleData(_container.Resolve<INetworkConnector>().RoomName,
                    networkRoomDataProvider.GetGameMode());
                
                analyticsEvents.SendEventBattleStart();
                
                // Counts this game start in the statistics storage loaded earlier in setup.
                gameStatisticController.Increment(EStatisticType.GameStart);

                // The mode state is built last, from the room's game mode plus the player and four
                // scene views. It is kept in the field so that Dispose can reach it, since it is
                // not resolved from the container.
                _currentGameModeState = _container.Resolve<IGameModeStateBuilder>().BuildGameModeState(networkRoomDataProvider.GetGameMode(),
                    player,
                    gameMonoBehaviorStorage.PlayerInfoView,
                    gameMonoBehaviorStorage.SpawnPointProviderPolygonView,
                    gameMonoBehaviorStorage.DeathAreaView,
                    gameMonoBehaviorStorage.AidKitsView);

                #region register updatable

                // Hands each per-frame object to the mediator. The two round controllers are
                // registered here and also have their CustomUpdate added to OnUpdate below.
                UnityEventMediator.Register(_container.Resolve<IWalkingCamera>());

                UnityEventMediator.Register(_container.Resolve<IFollowingCamera>());
                
                UnityEventMediator.Register(_container.Resolve<IDecalController>());

                UnityEventMediator.Register(_container.Resolve<IScreenFadeController>());

                UnityEventMediator.Register(_container.Resolve<IGameRoundController>());

                UnityEventMediator.Register(_container.Resolve<IGameRoundLandingAreaController>());

                UnityEventMediator.Register(_container.Resolve<IBotSyncSender>());

                UnityEventMediator.Register(_container.Resolve<ICrosshairHitController>());

                UnityEventMediator.Register(_container.Resolve<IAliveCounterBehavior>());

                UnityEventMediator.Register(_container.Resolve<IBattlePerfomanceController>());

                UnityEventMediator.Register(_container.Resolve<IRadar>());

                UnityEventMediator.Register(_container.Resolve<IFullScreenMap>());
                
                UnityEventMediator.Register(_container.Resolve<IGameSceneLogic>());
                
                // The game mode state is the one registered object that comes from the field
                // rather than from a Resolve call.
                UnityEventMediator.Register(_currentGameModeState);
                
                // These three CustomUpdate handlers are added directly to OnUpdate, and Dispose
                // removes exactly these three. AsSingle returns the same instances at teardown, so
                // the delegates created there have the same target and method and compare equal,
                // which lets the -= remove them.
                UnityEventMediator.OnUpdate += _container.Resolve<IGameRoundLandingAreaController>().CustomUpdate;
                UnityEventMediator.OnUpdate += _container.Resolve<IGameRoundController>().CustomUpdate;
                UnityEventMediator.OnUpdate += _container.Resolve<IAnalyticsEvents>().CustomUpdate;

                #endregion
            }
            catch (Exception error)
            {
                // Logs the message and stack trace before recovering, so the cause stays visible
                // after the scene changes.
                Debug.LogError($"Exception. Return to lobby. Message: {error.Message}\n{error.StackTrace}");

                // Recovery disconnects, stops any scene load already in progress, then requests
                // the Login scene. Unlike the normal exit, it does not call GameOver on the
                // rounds, save daily tasks or fade.
                _container.Resolve<INetworkConnector>().Disconnect();
                
                _container.Resolve<ISceneNavigation<ESceneType>>().StopLoadScene();
                
                _container.Resolve<ISceneNavigation<ESceneType>>().LoadSceneAsync(ESceneType.Login);
                
                // Dispose also runs on this path, after a setup that may have stopped partway.
                // This is why the mode state field can still be null when Dispose reaches it.
                Dispose();
            }
        }

        /// <summary>
        /// Tears down the scene by resolving each singleton again and disposing it. With AsSingle,
        /// Resolve returns the instance Initialization used; for a binding that was never resolved,
        /// Zenject constructs it at this point. Several interfaces disposed here are not bound in
        /// this file and come from the injected services, including INetworkEventSystem,
        /// INetworkObjectEventProvider, IIAPController, INetworkProperties, IInputBuilder,
        /// IWeaponSelector and ITranslator.
        /// </summary>
        public override void Dispose()
        {
            // These removals must match the three OnUpdate subscriptions made at the end of
            // Initialization, and they run before anything else is torn down.
            UnityEventMediator.OnUpdate -= _container.Resolve<IGameRoundLandingAreaController>().CustomUpdate;
            UnityEventMediator.OnUpdate -= _container.Resolve<IGameRoundController>().CustomUpdate;
            UnityEventMediator.OnUpdate -= _container.Resolve<IAnalyticsEvents>().CustomUpdate;
            
            // The base template's teardown runs after the unsubscriptions and before the
            // individual services below are disposed.
            base.Dispose();

            _container.Resolve<ICameraControllerSwitcher>()?.Dispose();
            
            // Character storage and events are disposed after the camera switcher and before the
            // input and network services.
            _container.Resolve<ICharactersStorage>()?.Dispose();
            _container.Resolve<ICharacterEvents>()?.Dispose();
            
            _container.Resolve<IInputController>()?.Dispose();
            _container.Resolve<IPlayersTableController>()?.Dispose();
            _container.Resolve<INetworkObjectEventProvider>()?.Dispose();
            _container.Resolve<INetworkEventSystem>()?.Dispose();
            
            _container.Resolve<IBotSyncSender>()?.Dispose();
            _container.Resolve<IBotSyncReceiver>()?.Dispose();
            
            _container.Resolve<IBotManagerUi>()?.Dispose();
            
            _container.Resolve<IDropItemSyncManager>()?.Dispose();
            _container.Resolve<IDropItemMediator>()?.Dispose();

            // Both round controllers are disposed together. On the normal exit path they already
            // received GameOver.
            _container.Resolve<IGameRoundController>()?.Dispose();
            _container.Resolve<IGameRoundLandingAreaController>()?.Dispose();

            _container.Resolve<IInventoryWindow>()?.Dispose();
            
            _container.Resolve<IAudioController>()?.Dispose();
            
            _container.Resolve<IIAPController>()?.Dispose();

            _container.Resolve<INetworkProperties>()?.Dispose();
            
            _container.Resolve<IRadar>()?.Dispose();
            _container.Resolve<IFullScreenMap>()?.Dispose();

            _container.Resolve<IWeaponSelector>()?.Dispose();
            
            // The builders that ran during setup are disposed too, separately from the objects
            // they configured.
            _container.Resolve<IAudioControllerBuilder>()?.Dispose();
            _container.Resolve<IUiLayoutDataProviderBuilder>()?.Dispose();
            _container.Resolve<IWeaponSelectorBuilder>()?.Dispose();
            
            _container.Resolve<ICameraControllerSwitcherBuilder>()?.Dispose();
            _container.Resolve<IInputBuilder>()?.Dispose();

            _container.Resolve<IArmorController>()?.Dispose();
            
            _container.Resolve<IDisconnectEventBuilder>()?.Dispose();
            
            _container.Resolve<IBattleResultsController>()?.Dispose();

            _container.Resolve<IDeathAreaController>()?.Dispose();

            _container.Resolve<IPlayerKillsAndDeathsSaver>()?.Dispose();
            
            _container.Resolve<IAnalyticsEvents>()?.Dispose();

            _container.Resolve<IOfferwallInfoController>()?.Dispose();

            _container.Resolve<IBattleResultsBuilder>()?.Dispose();

            _container.Resolve<IGameTimeProvider>()?.Dispose();

            _container.Resolve<IBarrelsStorage>()?.Dispose();

            _container.Resolve<IBarrelsSyncManager>()?.Dispose();

            _container.Resolve<IOfferwallExternalDataProvider>()?.Dispose();
            
            _container.Resolve<ISettingsGeneralController>()?.Dispose();
            _container.Resolve<ISettingsControlsController>()?.Dispose();
            
            _container.Resolve<ICameraSettings>()?.Dispose();
            
            // Uses ?. because the field stays null when Initialization failed before the mode
            // state was built.
            _currentGameModeState?.Dispose();
            
            // The translator comes from the injected services and is the last item disposed.
            _container.Resolve<ITranslator>()?.Dispose();
        }
    }
}
