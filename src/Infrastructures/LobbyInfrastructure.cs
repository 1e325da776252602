/*
 * Sets up the lobby scene's services in a per-scene Zenject container and tears them down again.
 * The constructor creates that container and lets the shared container inject into it.
 * Initialization then runs in fixed phases: register bindings, attach controllers to their scene
 * views, seed player data and game modes, load data files and saved state, initialize controllers,
 * run the builders that wire them together, and register per-frame updatables. Dispose resolves
 * the same singletons again and disposes them before the base class. Most contracts that Dispose
 * resolves are bound only in Initialization, so Initialization has to run first.
 */
using Engine.Extensions.AudioController.Controllers;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.CurrencyStorage.Controllers;
using Engine.Extensions.CurrencyStorage.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.WindowController.Controllers;
using Engine.Extensions.WindowController.Interfaces;
using Engine.Infrastructure;
using Engine.LBV.Controllers;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using GameCore.Lobby;
using GameCore.Lobby.EntitiesBuilders.Builders;
using GameCore.Lobby.EntitiesBuilders.Interfaces;
using Infrastructures.MonoBehaviorStorages;
using UnityEngine;
using Zenject;

namespace Infrastructures
{
	/// <summary>
	/// Composition root for the lobby. The constructor, Initialization and Dispose are its only
	/// members, and all of them work on _container.
	/// </summary>
	public class LobbyInfrastructure : InfrastructureTemplate
	{
		/// <summary>
		/// Created fresh for each LobbyInfrastructure, so lobby bindings never go into
		/// SharedContainer.Container, and each AsSingle binding below yields one instance per
		/// container.
		/// </summary>
		private readonly DiContainer _container;

		/// <summary>
		/// The base receives IUnityAPI resolved from the shared container, so that binding must
		/// already exist when the lobby is constructed; otherwise Zenject's Resolve throws.
		/// </summary>
		public LobbyInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
		{
			_container = new DiContainer();
			// Runs on the new, still empty container before any lobby binding. Several contracts
			// resolved later are never bound in this class and have to come through this step:
			// SharedData, IPlayerPrefsSecure, the configs provider, analytics, the translator, IAP
			// and the AB-test data providers.
			sharedContainer.Inject(_container);
		}

		public override void Initialization()
		{
			// The scene must contain a LobbyMonoBehaviourStorage. FindObjectOfType returns null
			// when none exists, and nearly every view lookup below dereferences this value.
			var monoBehaviorStorage = GameObject.FindObjectOfType<LobbyMonoBehaviourStorage>();

			// Constructed directly over IPlayerPrefsSecure from the injected services and bound
			// FromInstance, so every resolve of ICurrencyStorage returns this one object. Load
			// fills it later, and DrawBalanceView is handed it after that.
			var currencyStorage = new CurrencyStorage<General.Enums.ECurrencyType>(_container.Resolve<IPlayerPrefsSecure>());
			_container.Bind<ICurrencyStorage<General.Enums.ECurrencyType>>().FromInstance(currencyStorage);
			
			// AsSingle bindings are lazy in Zenject: the concrete type is created on the first
			// Resolve that needs it, and that same instance is returned afterwards. Order among
			// these Bind calls therefore does not matter, but every contract must be bound before
			// the first Resolve that depends on it.
			_container.Bind<IAudioController2D>().To<AudioController2D>().AsSingle();
			_container.Bind<IAudioController3D>().To<AudioController3D>().AsSingle();
			_container.Bind<IAudioController>().To<SimpleAudioController>().AsSingle();
			
			_container.Bind<GameCore.Lobby.RoomCreator.Interfaces.IRoomCreatorController>().To<GameCore.Lobby.RoomCreator.Controllers.RoomCreatorController>().AsSingle();
			// A single StateController over ELobbyState is created here and shared by every
			// consumer of the contract.
			_container.Bind<Engine.Extensions.StateController.Interfaces.IStateController<GameCore.Lobby.ELobbyState>>().FromInstance(
				new Engine.Extensions.StateController.Controllers.StateController<GameCore.Lobby.ELobbyState>());
			
			// The pool wrapper and message box are shared singletons; the message box is attached
			// to its view in the binding phase below.
			_container.Bind<General.Pool.Interfaces.IPoolWrapper>().To<General.Pool.PoolWrapper>().AsSingle();
			_container.Bind<General.MessageBox.Interfaces.IMessageBox>().To<General.MessageBox.Controllers.MessageBoxController>().AsSingle();
			
			_container.Bind<GameCore.Lobby.MapSelector.Interfaces.IMapSelector>().To<GameCore.Lobby.MapSelector.Controllers.MapSelectorController>().AsSingle();
			_container.Bind<GameCore.Lobby.MapInfoDataProvider.Interfaces.IMapInfoDataProvider>().To<GameCore.Lobby.MapInfoDataProvider.Controllers.MapInfoDataProvider>().AsSingle();
			
			// Created eagerly because LobbyWindowFsm, built at the end of this block, takes it as
			// a constructor argument. The room selector and search game windows are added to it
			// only after the window builder has run.
			_container.Bind<IWindowController<GameCore.Lobby.Enums.ELobbyWindowType>>().FromInstance(
				new WindowController<GameCore.Lobby.Enums.ELobbyWindowType>());
			
			_container.Bind<GameCore.Lobby.MainMenu.Interfaces.IMainMenuController>().To<GameCore.Lobby.MainMenu.Controllers.MainMenuController>().AsSingle();
			// Builders are bound like services. Their Build calls come last in Initialization,
			// after every controller they wire has its view and data.
			_container.Bind<GameCore.Lobby.EntitiesBuilders.Interfaces.IMainMenuControllerBuilder>().To<GameCore.Lobby.EntitiesBuilders.Builders.MainMenuControllerBuilder>().AsSingle();
			
			_container.Bind<General.SettingsWindow.Interfaces.ISettingsLanguageController>().To<General.SettingsWindow.Controllers.SettingsLanguageController>().AsSingle();
			_container.Bind<General.SettingsWindow.Interfaces.ISettingsServerController>().To<General.SettingsWindow.Controllers.SettingsServerController>().AsSingle();
			
			_container.Bind<GameCore.Lobby.PlayerInfo.Interfaces.ILobbyPlayerInfo>().To<GameCore.Lobby.PlayerInfo.Controllers.LobbyPlayerInfoController>().AsSingle();
			_container.Bind<GameCore.Login.Interfaces.INicknameValidator>().To<GameCore.Login.Controllers.NicknameValidator>().AsSingle();
			
			_container.Bind<GameCore.Lobby.LobbyWindows.Interfaces.ILobbyWindowsController>().To<GameCore.Lobby.LobbyWindows.Controllers.LobbyWindowsController>().AsSingle();
			_container.Bind<General.Shop.Bank.Interfaces.IShopBankController>().To<General.Shop.Bank.Controllers.ShopBankController>().AsSingle();
			_container.Bind<General.Shop.Skins.Interfaces.IShopSkinsController>().To<General.Shop.Skins.Controllers.ShopSkinsController>().AsSingle();
			_container.Bind<GameCore.Lobby.ItemAwardWindow.Interfaces.IItemAwardWindowController>().To<GameCore.Lobby.ItemAwardWindow.Controllers.ItemAwardWindowController>().AsSingle();
			_container.Bind<General.DailyTasks.Lobby.Interfaces.IDailyTaskSkipMessage>().To<General.DailyTasks.Lobby.Controllers.DailyTaskSkipMessageController>().AsSingle();

			_container.Bind<General.Shop.Bank.Interfaces.IShopIAPsDataProvider>().To<General.Shop.Bank.Controllers.ShopIAPsDataProvider>().AsSingle();
			_container.Bind<GameCore.Lobby.IconsDataProvider.Interfaces.IIconsDataProvider>().To<GameCore.Lobby.IconsDataProvider.Controllers.IconsDataProvider>().AsSingle();
			
			_container.Bind<GameCore.Lobby.SelectMode.Interfaces.ISelectModeController>().To<GameCore.Lobby.SelectMode.Controllers.SelectModeController>().AsSingle();
			_container.Bind<General.AutoConnector.Interfaces.IAutoConnector>().To<General.AutoConnector.Controllers.AutoConnector>().AsSingle();
			_container.Bind<GameCore.Lobby.PurchaseInProgress.Interfaces.IPurchaseInProgressController>().To<GameCore.Lobby.PurchaseInProgress.Controllers.PurchaseInProgressController>().AsSingle();
			
			// The shared ISkinAvatarInputController contract is mapped to the lobby
			// implementation, which is later attached to LobbyAvatarInputView.
			_container.Bind<General.SkinAvatarInputController.Interfaces.ISkinAvatarInputController>().To<GameCore.Lobby.LobbyAvatarInputController.Controllers.LobbyAvatarInputController>().AsSingle();
			_container.Bind<GameCore.Lobby.LobbyAvatarController.Interfaces.ILobbyAvatarController>().To<GameCore.Lobby.LobbyAvatarController.Controllers.LobbyAvatarController>().AsSingle();
			
			_container.Bind<GameCore.Lobby.EntitiesBuilders.Interfaces.IAudioControllerBuilder>().To<GameCore.Lobby.EntitiesBuilders.Builders.AudioControllerBuilder>().AsSingle();
			_container.Bind<General.Interfaces.EntitiesBuilders.IWindowControllerBuilder>().To<GameCore.Lobby.EntitiesBuilders.Builders.WindowControllerBuilderLobby>().AsSingle();
			_container.Bind<GameCore.Lobby.EntitiesBuilders.Interfaces.INetworkUiBuilder>().To<GameCore.Lobby.EntitiesBuilders.Builders.NetworkUiLobbyBuilder>().AsSingle();
			_container.Bind<GameCore.Lobby.EntitiesBuilders.Interfaces.ISelectModeControllerBuilder>().To<GameCore.Lobby.EntitiesBuilders.Builders.SelectModeControllerBuilder>().AsSingle();
			_container.Bind<GameCore.Lobby.EntitiesBuilders.Interfaces.IRoomCreatorControllerBuilder>().To<GameCore.Lobby.EntitiesBuilders.Builders.RoomCreatorControllerBuilder>().AsSingle();
			
			// The daily task provider, award behavior, window and progress storage resolve to one
			// shared instance each. Their data is loaded before the progress storage and the
			// window controller are initialized, in that order.
			_container.Bind<General.DailyTasks.General.Interfaces.IDailyTasksDataProvider>().To<General.DailyTasks.General.Controllers.DailyTasksDataProvider>().AsSingle();
			_container.Bind<General.DailyTasks.Lobby.Interfaces.IDailyTaskAwardBehavior>().To<General.DailyTasks.Lobby.Controllers.DailyTaskAwardBehavior>().AsSingle();
			_container.Bind<General.DailyTasks.Lobby.Interfaces.IDailyTasksWindowController>().To<General.DailyTasks.Lobby.Controllers.DailyTasksWindowController>().AsSingle();
			_container.Bind<General.DailyTasks.General.Interfaces.IDailyTasksProgressStorage>().To<General.DailyTasks.General.Controllers.DailyTasksProgressStorage>().AsSingle();
			
			_container.Bind<GameCore.Lobby.Leagues.RankWindow.Interfaces.IRankWindowController>().To<GameCore.Lobby.Leagues.RankWindow.Controllers.RankWindowController>().AsSingle();
			_container.Bind<GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces.ILeagueDataProvider>().To<GameCore.Lobby.Leagues.LeagueDataProvider.Implementations.LeagueDataProvider>().AsSingle();
			_container.Bind<General.UiUtility.IUiUtility>().To<General.UiUtility.UiUtility>().AsSingle();
			
			// The external and internal offerwall providers are loaded in the data phase. The
			// storage and the controller are initialized afterwards, storage first.
			_container.Bind<General.Offerwall.Storage.Interfaces.IOfferwallExternalDataProvider>().To<General.Offerwall.Storage.Controllers.OfferwallExternalDataProvider>().AsSingle();
			_container.Bind<General.Offerwall.Storage.Interfaces.IOfferwallInternalDataProvider>().To<General.Offerwall.Storage.Controllers.OfferwallInternalDataProvider>().AsSingle();
			_container.Bind<General.Offerwall.Storage.Interfaces.IOfferwallStorage>().To<General.Offerwall.Storage.Controllers.OfferwallStorage>().AsSingle();
			_container.Bind<General.Offerwall.Common.Interfaces.IOfferwallController>().To<General.Offerwall.Common.Controllers.OfferwallController>().AsSingle();
			_container.Bind<General.Offerwall.Common.Interfaces.IOfferwallInfoController>().To<General.Offerwall.Common.Controllers.OfferwallInfoControllerLobby>().AsSingle();
			_container.Bind<General.Offerwall.Common.Interfaces.IOfferwallWindowController>().To<General.Offerwall.Common.Controllers.OfferwallWindowController>().AsSingle();
			
			_container.Bind<General.PlayerSettings.Interfaces.IPlayerSettingsDataProvider>().To<General.PlayerSettings.Controllers.PlayerSettingsDataProvider>().AsSingle();
			_container.Bind<GameCore.Lobby.StartModeGame.Interfaces.IStartModeGameController>().To<GameCore.Lobby.StartModeGame.Controllers.StartModeGameController>().AsSingle();
			_container.Bind<General.GameModeProvider.Interfaces.IGameModeProvider>().To<General.GameModeProvider.Controllers.GameModeProvider>().AsSingle();
			_container.Bind<General.GameStatistic.Interfaces.IGameStatisticStorage>().To<General.GameStatistic.Controllers.GameStatisticStorage>().AsSingle();
			
			// IABTestLandingAreaTime is initialized below alongside these three shop tests but is
			// not bound in this class.
			_container.Bind<General.ABTests.Interfaces.IABTestLobbyShopFirstTab>().To<General.ABTests.Implementations.ABTestLobbyShopFirstTab>().AsSingle();
			_container.Bind<General.ABTests.Interfaces.IABTestLobbyShopFirstLots>().To<General.ABTests.Implementations.ABTestLobbyShopFirstLots>().AsSingle();
			_container.Bind<General.ABTests.Interfaces.IABTestLobbyShopOneAdLot>().To<General.ABTests.Implementations.ABTestLobbyShopOneAdLot>().AsSingle();
			
			// Binding the FSM builder before the FSM instance exists is fine because Zenject only
			// resolves it when Build is called, at the very end.
			_container.Bind<General.Interfaces.EntitiesBuilders.IWindowFSMBuilder>().To<GameCore.Lobby.EntitiesBuilders.Builders.WindowFSMBuilderLobby>().AsSingle();
			_container.Bind<GameCore.Lobby.RoomSelector.Interfaces.IRoomSelectorController>().To<GameCore.Lobby.RoomSelector.Controllers.RoomSelectorController>().AsSingle();
			_container.Bind<GameCore.Lobby.SearchGame.Interfaces.ISearchGameController>().To<GameCore.Lobby.SearchGame.Controllers.SearchGameController>().AsSingle();
			
			_container.Bind<General.SettingsWindow.Interfaces.ISettingsControlsController>().To<General.SettingsWindow.Controllers.SettingsControlsController>().AsSingle();
			_container.Bind<General.SettingsWindow.Interfaces.ISettingsGeneralController>().To<General.SettingsWindow.Controllers.SettingsGeneralController>().AsSingle();
			_container.Bind<General.SettingsWindow.Interfaces.ISettingsViewFilterController>().To<General.SettingsWindow.Controllers.SettingsViewFilterController>().AsSingle();
			
			_container.Bind<General.ViewFilterDataProvider.Interfaces.IViewFilterDataProvider>().To<General.ViewFilterDataProvider.Implementations.ViewFilterDataProvider>().AsSingle();
			
			// This Resolve creates the window controller instance bound above, so it must stay
			// after that binding. The FSM is then bound FromInstance, configured later by
			// IWindowFSMBuilder, and disposed in Dispose.
			var windowFsm = new General.WindowFSM.Controllers.LobbyWindowFsm(_container.Resolve<IWindowController<GameCore.Lobby.Enums.ELobbyWindowType>>());
			_container.Bind<Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<GameCore.Lobby.Enums.ELobbyWindowType>>().FromInstance(windowFsm);
			
			// Binding phase: each Resolve creates the controller's singleton and its dependencies,
			// and Bind attaches it to a view from the storage. This happens before any data is
			// loaded or any Initialize runs, so a controller receives its view before its data.
			_container.Resolve<GameCore.Lobby.RoomCreator.Interfaces.IRoomCreatorController>().Bind(monoBehaviorStorage.RoomCreatorControllerView);
			_container.Resolve<General.MessageBox.Interfaces.IMessageBox>().Bind(monoBehaviorStorage.MessageBoxControllerView);
			_container.Resolve<GameCore.Lobby.MapSelector.Interfaces.IMapSelector>().Bind(monoBehaviorStorage.MapSelectorControllerView);
			_container.Resolve<GameCore.Lobby.MainMenu.Interfaces.IMainMenuController>().Bind(monoBehaviorStorage.MainMenuView);
			_container.Resolve<GameCore.Lobby.RoomSelector.Interfaces.IRoomSelectorController>().Bind(monoBehaviorStorage.RoomSelectorControllerView);
			// The search game view is looked up in the scene by type instead of through the
			// storage. If it is absent, FindObjectOfType returns null and that null is passed to
			// Bind.
			_container.Resolve<GameCore.Lobby.SearchGame.Interfaces.ISearchGameController>().Bind(Object.FindObjectOfType<GameCore.Lobby.SearchGame.Views.SerachGameView>());
			
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsGeneralController>().Bind(monoBehaviorStorage.SettingsGeneralView);
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsLanguageController>().Bind(monoBehaviorStorage.SettingsLanguageView);
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsServerController>().Bind(monoBehaviorStorage.SettingsServerView);
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsControlsController>().Bind(monoBehaviorStorage.SettingsControlsView);
			
			_container.Resolve<GameCore.Lobby.PlayerInfo.Interfaces.ILobbyPlayerInfo>().Bind(monoBehaviorStorage.LobbyPlayerInfoView);
			_container.Resolve<GameCore.Lobby.LobbyWindows.Interfaces.ILobbyWindowsController>().Bind(monoBehaviorStorage.LobbyWindowsView);
			_container.Resolve<General.Shop.Bank.Interfaces.IShopBankController>().Bind(monoBehaviorStorage.ShopBankView);
			_container.Resolve<General.Shop.Skins.Interfaces.IShopSkinsController>().Bind(monoBehaviorStorage.ShopSkinsView);
			_container.Resolve<GameCore.Lobby.ItemAwardWindow.Interfaces.IItemAwardWindowController>().Bind(monoBehaviorStorage.ItemAwardWindowView);
			
			_container.Resolve<GameCore.Lobby.SelectMode.Interfaces.ISelectModeController>().Bind(monoBehaviorStorage.SelectModeView);
			_container.Resolve<GameCore.Lobby.PurchaseInProgress.Interfaces.IPurchaseInProgressController>().Bind(monoBehaviorStorage.PurchaseInProgressView);
			_container.Resolve<General.SkinAvatarInputController.Interfaces.ISkinAvatarInputController>().Bind(monoBehaviorStorage.LobbyAvatarInputView);
			
			_container.Resolve<General.DailyTasks.Lobby.Interfaces.IDailyTasksWindowController>().Bind(monoBehaviorStorage.DailyTasksWindowView);
			_container.Resolve<General.DailyTasks.Lobby.Interfaces.IDailyTaskSkipMessage>().Bind(monoBehaviorStorage.DailyTaskSkipMessageView);
			
			_container.Resolve<GameCore.Lobby.Leagues.RankWindow.Interfaces.IRankWindowController>().Bind(monoBehaviorStorage.RankWindowView);
			
			_container.Resolve<General.Offerwall.Common.Interfaces.IOfferwallInfoController>().Bind(monoBehaviorStorage.OfferwallInfoView);
			_container.Resolve<General.Offerwall.Common.Interfaces.IOfferwallWindowController>().Bind(monoBehaviorStorage.OfferwallWindowView);
			
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsViewFilterController>().Bind(monoBehaviorStorage.SettingsViewFilterView);
			
			// Returns the same singleton that was attached to LobbyPlayerInfoView above, so the
			// nickname and danger value from SharedData reach that view.
			var playerInfo = _container.Resolve<GameCore.Lobby.PlayerInfo.Interfaces.ILobbyPlayerInfo>();
			var sharedData = _container.Resolve<GameCore.Shared.SharedData>();
			playerInfo.SetNickname(sharedData.PlayerNickname);
			playerInfo.SetDanger(sharedData.PlayerDangerPublic);
			
			// Survival and Deathmatch are always enabled here. Polygon is enabled only when the
			// IsDebugBuild config flag is true; otherwise this code leaves its state untouched.
			var gameModeProvider = _container.Resolve<General.GameModeProvider.Interfaces.IGameModeProvider>();
			var configController = _container.Resolve<Engine.Extensions.ConfigsProvider.Interfaces.IConfigsProvider<General.Enums.EConfigProperty>>();
			gameModeProvider.SetGameModeState(General.Enums.EGameMode.Survival, true);
			gameModeProvider.SetGameModeState(General.Enums.EGameMode.Deathmatch, true);
			
			if (configController.GetBooleanValue(General.Enums.EConfigProperty.IsDebugBuild))
			{
				gameModeProvider.SetGameModeState(General.Enums.EGameMode.Polygon, true);
			}
			
			// Data phase: each provider is filled from the given path before any Initialize call
			// below reads from it.
			_container.Resolve<GameCore.Lobby.MapInfoDataProvider.Interfaces.IMapInfoDataProvider>().LoadData("Jsons/MapsInfo");
			
			// Lobby and common sound paths are passed to the audio controller that
			// IAudioControllerBuilder builds on later.
			_container.Resolve<IAudioController>().Initialize2DAudio("Sounds/Lobby", 20, "Sounds/Common");
			_container.Resolve<General.Shop.Bank.Interfaces.IShopIAPsDataProvider>().LoadData("Jsons/ShopBank");
			_container.Resolve<General.DailyTasks.General.Interfaces.IDailyTasksDataProvider>().LoadData("Jsons/DailyTasks");
			// The external offerwall provider loads without a path, while the internal one reads
			// Jsons/Offerwall. The AB-test providers below follow the same external-then-internal
			// pattern.
			_container.Resolve<General.Offerwall.Storage.Interfaces.IOfferwallExternalDataProvider>().LoadData();
			_container.Resolve<General.Offerwall.Storage.Interfaces.IOfferwallInternalDataProvider>().LoadData("Jsons/Offerwall");
			_container.Resolve<GameCore.Lobby.Leagues.LeagueDataProvider.Interfaces.ILeagueDataProvider>().LoadData("Jsons/Leagues");
			_container.Resolve<General.ViewFilterDataProvider.Interfaces.IViewFilterDataProvider>().LoadData("Jsons/ViewFilter");
			
			// Saved state: currency balances, player settings and game statistics. All three load
			// before the shop controllers initialize and before DrawBalanceView is given the
			// currency storage.
			_container.Resolve<ICurrencyStorage<General.Enums.ECurrencyType>>().Load();
			_container.Resolve<General.PlayerSettings.Interfaces.IPlayerSettingsDataProvider>().Load();
			_container.Resolve<General.GameStatistic.Interfaces.IGameStatisticStorage>().Load();
			
			_container.Resolve<General.ABTests.Interfaces.IABTestsExternalDataProvider>().LoadData();
			_container.Resolve<General.ABTests.Interfaces.IABTestsInternalDataProvider>().LoadData("Jsons/ABTests");
			
			// The avatar controller gets its parent first. The same singleton is then passed to
			// the skins shop, so the shop receives an avatar controller that is already
			// initialized.
			_container.Resolve<GameCore.Lobby.LobbyAvatarController.Interfaces.ILobbyAvatarController>().Initialize(monoBehaviorStorage.LobbyAvatarControllerParent);
			_container.Resolve<General.Shop.Skins.Interfaces.IShopSkinsController>().Initialize(_container.Resolve<GameCore.Lobby.LobbyAvatarController.Interfaces.ILobbyAvatarController>());
			_container.Resolve<General.Shop.Bank.Interfaces.IShopBankController>().Initialize();
			_container.Resolve<General.ABTests.Interfaces.IABTestLobbyShopFirstTab>().Initialize();
			_container.Resolve<General.ABTests.Interfaces.IABTestLobbyShopFirstLots>().Initialize();
			_container.Resolve<General.ABTests.Interfaces.IABTestLandingAreaTime>().Initialize();
			_container.Resolve<General.ABTests.Interfaces.IABTestLobbyShopOneAdLot>().Initialize();
			// Analytics learns the current scene before the MainMenu screen event is sent at the
			// end of this method.
			_container.Resolve<General.AnalyticsEvents.Interfaces.IAnalyticsEvents>().SetCurrentScene(General.Enums.ESceneType.Lobby);
			_container.Resolve<GameCore.Lobby.MapSelector.Interfaces.IMapSelector>().Initialize();
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsGeneralController>().Initialize();
			// The progress storage is initialized before the daily tasks window controller that
			// follows it.
			_container.Resolve<General.DailyTasks.General.Interfaces.IDailyTasksProgressStorage>().Initialize();
			_container.Resolve<General.DailyTasks.Lobby.Interfaces.IDailyTasksWindowController>().Initialize();
			_container.Resolve<GameCore.Lobby.Leagues.RankWindow.Interfaces.IRankWindowController>().Initialize();
			// The offerwall storage is initialized before the offerwall controller. Both come
			// after their providers loaded data above.
			_container.Resolve<General.Offerwall.Storage.Interfaces.IOfferwallStorage>().Initialize();
			_container.Resolve<General.Offerwall.Common.Interfaces.IOfferwallController>().Initialize();
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsViewFilterController>().Initialize();

			// Builder phase: the window builder runs first. Then the room selector and search game
			// controllers are added as windows under their ELobbyWindowType keys.
			_container.Resolve<General.Interfaces.EntitiesBuilders.IWindowControllerBuilder>().Build();
			_container.Resolve<IWindowController<GameCore.Lobby.Enums.ELobbyWindowType>>().AddWindow(GameCore.Lobby.Enums.ELobbyWindowType.RoomSelectorWindow, _container.Resolve<GameCore.Lobby.RoomSelector.Interfaces.IRoomSelectorController>());
			_container.Resolve<IWindowController<GameCore.Lobby.Enums.ELobbyWindowType>>().AddWindow(GameCore.Lobby.Enums.ELobbyWindowType.SearchGame, _container.Resolve<GameCore.Lobby.SearchGame.Interfaces.ISearchGameController>());
			// Runs after both AddWindow calls, so the room selector is already registered with the
			// window controller when it initializes.
			_container.Resolve<GameCore.Lobby.RoomSelector.Interfaces.IRoomSelectorController>().Initialization();
			_container.Resolve<GameCore.Lobby.EntitiesBuilders.Interfaces.IAudioControllerBuilder>().Build();
			_container.Resolve<GameCore.Lobby.EntitiesBuilders.Interfaces.INetworkUiBuilder>().Build();
			_container.Resolve<GameCore.Lobby.EntitiesBuilders.Interfaces.ISelectModeControllerBuilder>().Build();
			_container.Resolve<GameCore.Lobby.EntitiesBuilders.Interfaces.IRoomCreatorControllerBuilder>().Build();
			_container.Resolve<GameCore.Lobby.EntitiesBuilders.Interfaces.IMainMenuControllerBuilder>().Build();
			// The FSM builder runs last, after all windows are added and every other builder has
			// run.
			_container.Resolve<General.Interfaces.EntitiesBuilders.IWindowFSMBuilder>().Build();
			
			// These scene views are not controllers, so they get dependencies directly: the
			// balance view receives the currency storage loaded above, and the avatar input view
			// receives the UI utility.
			monoBehaviorStorage.DrawBalanceView.Initialize(_container.Resolve<ICurrencyStorage<General.Enums.ECurrencyType>>());
			monoBehaviorStorage.LobbyAvatarInputView.SetDependencies(_container.Resolve<General.UiUtility.IUiUtility>());
			
			// Sent once per Initialization, after all setup above has finished.
			_container.Resolve<General.AnalyticsEvents.Interfaces.IAnalyticsEvents>().SendEventUiScreen(General.AnalyticsEvents.Enums.EUiScreen.MainMenu);
			
			// Per-frame registration. The cast to IUpdatable throws InvalidCastException at run
			// time if the bound class does not implement it. The room selector is passed without a
			// cast.
			UnityEventMediator.Register((IUpdatable)_container.Resolve<General.SettingsWindow.Interfaces.ISettingsServerController>());
			UnityEventMediator.Register((IUpdatable)_container.Resolve<General.AutoConnector.Interfaces.IAutoConnector>());
			UnityEventMediator.Register(_container.Resolve<GameCore.Lobby.RoomSelector.Interfaces.IRoomSelectorController>());
			
			UnityEventMediator.Register((IUpdatable)_container.Resolve<General.DailyTasks.Lobby.Interfaces.IDailyTasksWindowController>());
		}

		/// <summary>
		/// Disposes the lobby singletons by resolving them again, then disposes the base. For an
		/// AsSingle binding that was already resolved, Resolve hands back the existing instance;
		/// for one never resolved, Zenject would construct it first.
		/// </summary>
		public override void Dispose()
		{
			_container.Resolve<GameCore.Lobby.PlayerInfo.Interfaces.ILobbyPlayerInfo>().Dispose();
			_container.Resolve<IAudioController>().Dispose();
			_container.Resolve<GameCore.Lobby.RoomCreator.Interfaces.IRoomCreatorController>().Dispose();
			_container.Resolve<General.Shop.Skins.Interfaces.IShopSkinsController>().Dispose();
			_container.Resolve<General.Shop.Bank.Interfaces.IShopBankController>().Dispose();
			_container.Resolve<GameCore.Lobby.ItemAwardWindow.Interfaces.IItemAwardWindowController>().Dispose();
			// IIAPController, like ITranslator and IABTestsExternalDataProvider below, is not
			// bound in this class. It is resolved through what the shared container injected and
			// is disposed here together with the lobby services.
			_container.Resolve<Engine.PluginWrappers.IAPs.Interfaces.IIAPController>().Dispose();
			// The window FSM bound FromInstance in Initialization is disposed here through its
			// contract.
			_container.Resolve<Engine.Extensions.WindowFSM.Interfaces.IWindowFSM<GameCore.Lobby.Enums.ELobbyWindowType>>().Dispose();
			_container.Resolve<GameCore.Lobby.EntitiesBuilders.Interfaces.IAudioControllerBuilder>().Dispose();
			_container.Resolve<General.DailyTasks.Lobby.Interfaces.IDailyTasksWindowController>().Dispose();
			_container.Resolve<General.DailyTasks.Lobby.Interfaces.IDailyTaskSkipMessage>().Dispose();
			_container.Resolve<General.Offerwall.Common.Interfaces.IOfferwallWindowController>().Dispose();
			_container.Resolve<General.Offerwall.Common.Interfaces.IOfferwallInfoController>().Dispose();
			_container.Resolve<General.PlayerSettings.Interfaces.IPlayerSettingsDataProvider>().Dispose();
			_container.Resolve<GameCore.Lobby.MainMenu.Interfaces.IMainMenuController>().Dispose();
			_container.Resolve<General.Offerwall.Storage.Interfaces.IOfferwallExternalDataProvider>().Dispose();
			_container.Resolve<General.ABTests.Interfaces.IABTestsExternalDataProvider>().Dispose();
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsViewFilterController>().Dispose();
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsGeneralController>().Dispose();
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsControlsController>().Dispose();
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsServerController>().Dispose();
			_container.Resolve<General.SettingsWindow.Interfaces.ISettingsLanguageController>().Dispose();
			_container.Resolve<GameCore.Lobby.Leagues.RankWindow.Interfaces.IRankWindowController>().Dispose();
			_container.Resolve<General.Shop.Bank.Interfaces.IShopBankController>().Dispose();
			_container.Resolve<Engine.PluginWrappers.Localization.Interfaces.ITranslator>().Dispose();
			
			// Base disposal runs last, after every service above has been disposed.
			base.Dispose();
		}
	}
}
