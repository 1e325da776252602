/*
 * Builds one Zenject DiContainer of services shared across scenes, fills it during construction
 * and later copies chosen instances into other containers. The constructor binds storage, data,
 * skins, A/B-test, analytics and runtime services. It passes the container to a network
 * bootstrapper and a plugins bootstrapper and calls their Bind. It then resolves several services
 * to load data and initialize them in a fixed order. Inject registers the resolved instances into
 * another DiContainer, so both containers hand out the same objects. Pause, quit and dispose calls
 * are forwarded to the runtime, analytics and bootstrapper objects kept in fields.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure.Interfaces;
using Engine.PluginWrappers.Cryptography.Controller;
using Engine.PluginWrappers.Cryptography.Hashes.Controller;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using Engine.PluginWrappers.SecureData.PlayerPrefs.Interfaces;
using General.ABTests.Interfaces;
using GameCore.Shared;
using GameCore.Shared.Interfaces;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.Offerwall.AppRuntime.Interfaces;
using General.Shop.Skins.Interfaces;
using Zenject;

/// <summary>
/// The pause and quit listener interfaces are implemented here only to forward those events to the
/// objects held in the fields below.
/// </summary>
public class SharedContainer : ISharedContainer, IApplicationPauseListener, IApplicationQuitListener
{
    /// <summary>
    /// Set once in the constructor and never replaced; each AsSingle binding in it yields one
    /// shared instance for this container.
    /// </summary>
    public DiContainer Container { get; }
    
    /// <summary>
    /// These are kept past construction because the pause, quit and dispose methods call into the
    /// same objects created or resolved in the constructor.
    /// </summary>
    private readonly PhotonBootstrapper _networkBootstrapper;
    private readonly IAppRuntime _applicationRuntime;
    private readonly PluginWrappers.PluginsBootstrapper _pluginsBootstrapper;
    private readonly IAnalyticsEvents               _analyticsEvents;
    
    public SharedContainer(IUnityAPI unityApi)
    {
        // Built directly from unityApi rather than by the container, then bound as an instance, so
        // every resolve returns this object.
        var sceneNavigation = new Engine.Extensions.SceneNavigation.Controllers.SceneNavigation<ESceneType>(unityApi);
        
        Container = new DiContainer();
        // Only the resulting PlayerPrefsSecure is bound; the hasher and the signer, with its fixed
        // string argument, are not registered and cannot be resolved from the container.
        var md5Hasher = new MD5HashAlgorithm();
        var hashSigner = new StringHashSigner(md5Hasher, "1073741824");
        var playerPrefsSecure = new Engine.PluginWrappers.SecureData.PlayerPrefs.Controller.PlayerPrefsSecure(hashSigner);
        
        Container.Bind<IPlayerPrefsSecure>().FromInstance(playerPrefsSecure).AsSingle();
        // To<>().AsSingle() bindings are lazy: Zenject creates the object on its first Resolve, so
        // its constructor dependencies must be bound by that moment.
        Container.Bind<ISharedDataLoader>().To<SharedDataLoader>().AsSingle();
        Container.Bind<Engine.Extensions.Unity.UnityResourceProviders.Interfaces.IUnityResourceProvider>().To<Engine.Extensions.Unity.UnityResourceProviders.Controllers.UnityResourceProvider>().AsSingle();
        Container.Bind<Engine.Extensions.SceneNavigation.Interfaces.ISceneNavigation<ESceneType>>().FromInstance(sceneNavigation);
        Container.Bind<IUnityAPI>().FromInstance(unityApi).AsSingle();
        Container.Bind<Engine.Extensions.Unity.UnityTimeProvider.Interfaces.IUnityTimeProvider>().To<Engine.Extensions.Unity.UnityTimeProvider.Controllers.UnityUnityTimeProvider>().AsSingle();
        Container.Bind<General.ShopSkinsDataProvider.Interfaces.IShopSkinsDataProvider>().To<General.ShopSkinsDataProvider.Controllers.ShopSkinsDataProvider>().AsSingle();
        Container.Bind<General.SkinsDataProvider.Interfaces.ISkinsDataProvider>().To<General.SkinsDataProvider.Implementations.SkinsDataProvider>().AsSingle();
        Container.Bind<IShopSkinsStorage>().To<General.Shop.Skins.Controllers.ShopSkinsStorage>().AsSingle();
        Container.Bind<Engine.PluginWrappers.IAPs.Interfaces.ISKUDataProvider>().To<Engine.PluginWrappers.IAPs.Controllers.SKUDataProvider>().AsSingle();
        Container.Bind<Shared.Interfaces.ISharedRestartGameDataController>().To<SharedRestartGameDataController>().AsSingle();
        Container.Bind<IAppRuntime>().To<General.Offerwall.AppRuntime.Controllers.AppRuntimeController>().AsSingle();
        Container.Bind<IAnalyticsEvents>().To<General.AnalyticsEvents.Implementations.AnalyticsEvents>().AsSingle();
        Container.Bind<IABTestsGroupsStorage>().To<General.ABTests.Implementations.ABTestsGroupsStorage>().AsSingle();
        Container.Bind<IABTestsInternalDataProvider>().To<General.ABTests.Implementations.ABTestsInternalDataProvider>().AsSingle();
        Container.Bind<IABTestsExternalDataProvider>().To<General.ABTests.Implementations.ABTestsExternalDataProvider>().AsSingle();
        Container.Bind<IABTestLandingAreaTime>().To<General.ABTests.Implementations.ABTestLandingAreaTime>().AsSingle();

        // The network bootstrapper gets the same container, and its Bind runs before any service
        // below is resolved; the network interfaces that Inject later resolves are not among the
        // bindings above.
        _networkBootstrapper = new PhotonBootstrapper(Container);
        _networkBootstrapper.Bind();

        // This needs IUnityResourceProvider resolved, so the resource provider binding above must
        // come first; resolving it here creates that singleton, and Inject later copies this same
        // instance.
        var configDataProvider = new Engine.Extensions.ConfigsProvider.ConfigsProvider.ConfigsProvider<EConfigProperty>(Container.Resolve<Engine.Extensions.Unity.UnityResourceProviders.Interfaces.IUnityResourceProvider>());
        
        Container.Bind<Engine.Extensions.ConfigsProvider.Interfaces.IConfigsProvider<EConfigProperty>>().FromInstance(configDataProvider);
        
        // Load runs once, during construction; every later resolve of SharedData, here or through
        // Inject, returns this one object.
        var sharedData = Container.Resolve<ISharedDataLoader>().Load();
        Container.Bind<SharedData>().FromInstance(sharedData);
        Container.Bind<GameCore.Lobby.Matchmaking.Interafeces.IMatchmakingRules>().To<Lobby.Matchmaking.Implematations.EloMatchmakingRules>().AsSingle();

        // Loading starts only after the bindings above are in place, because each Resolve here may
        // create its singleton and pull its dependencies; moving a binding below these calls could
        // make a resolve fail. The path strings are passed as they are.
        Container.Resolve<Engine.Extensions.ConfigsProvider.Interfaces.IConfigsProvider<EConfigProperty>>().LoadData("Jsons/MainConfig");
        Container.Resolve<General.ShopSkinsDataProvider.Interfaces.IShopSkinsDataProvider>().LoadData("Jsons/ShopSkins");
        Container.Resolve<IShopSkinsStorage>().Load();
        Container.Resolve<Engine.Extensions.Unity.UnityTimeProvider.Interfaces.IUnityTimeProvider>().SyncDateTimeFromServer();

        // The runtime is initialized before the plugins bootstrapper binds and before analytics
        // initializes; the reference is kept for pause and quit forwarding.
        _applicationRuntime = Container.Resolve<IAppRuntime>();
        _applicationRuntime.Initialize();

        // Unlike the network bootstrapper, this one binds after data loading and runtime
        // initialization, so nothing it binds is available to the resolves above.
        _pluginsBootstrapper = new PluginWrappers.PluginsBootstrapper(Container);
        _pluginsBootstrapper.Bind();

        _analyticsEvents = Container.Resolve<IAnalyticsEvents>();
        _analyticsEvents.Initialize();
        
        Container.Resolve<General.ABTests.Interfaces.IABTestsGroupsStorage>().Load();
    }

    /// <summary>
    /// Copies instances from Container into kernel with FromInstance, so code using kernel receives
    /// the same objects Container holds, not new ones. Zenject's Resolve throws when no binding
    /// matches, so every type listed must already be bound in Container. That includes the network
    /// and plugin-side types the constructor does not bind itself. A lazy AsSingle binding not yet
    /// resolved is created here. Calling Inject twice on one kernel adds a second binding for each
    /// type.
    /// </summary>
    public void Inject(DiContainer kernel)
    {
        // The generic network types are closed over EGameMode or CloudRegionCode; these type
        // arguments must match the ones used when Container bound them.
        kernel.Bind<Network.Interfaces.INetworkConnector>().FromInstance(Container.Resolve<Network.Interfaces.INetworkConnector>());
        kernel.Bind<Network.Interfaces.INetworkDiconnectObserver>().FromInstance(Container.Resolve<Network.Interfaces.INetworkDiconnectObserver>());
        kernel.Bind<Network.Interfaces.INetworkRoomCreator<EGameMode>>().FromInstance(Container.Resolve<Network.Interfaces.INetworkRoomCreator<EGameMode>>());
        kernel.Bind<Network.Interfaces.INetworkRoomsProvider>().FromInstance(Container.Resolve<Network.Interfaces.INetworkRoomsProvider>());
        kernel.Bind<Network.Interfaces.INetworkRoomJoiner<EGameMode>>().FromInstance(Container.Resolve<Network.Interfaces.INetworkRoomJoiner<EGameMode>>());
        kernel.Bind<Network.Interfaces.INetworkObjectCreator>().FromInstance(Container.Resolve<Network.Interfaces.INetworkObjectCreator>());
        kernel.Bind<Network.Interfaces.INetworkObjectEventProvider>().FromInstance(Container.Resolve<Network.Interfaces.INetworkObjectEventProvider>());
        kernel.Bind<Network.Interfaces.INetworkRoomDataProvider<EGameMode>>().FromInstance(Container.Resolve<Network.Interfaces.INetworkRoomDataProvider<EGameMode>>());
        kernel.Bind<Network.Interfaces.INetworkTimeProvider>().FromInstance(Container.Resolve<Network.Interfaces.INetworkTimeProvider>());
        kernel.Bind<Network.Interfaces.INetworkPingProvider<CloudRegionCode>>().FromInstance(Container.Resolve<Network.Interfaces.INetworkPingProvider<CloudRegionCode>>());
        kernel.Bind<Network.Interfaces.INetworkEventSystem>().FromInstance(Container.Resolve<Network.Interfaces.INetworkEventSystem>());
        kernel.Bind<Network.Interfaces.INetworkProperties>().FromInstance(Container.Resolve<Network.Interfaces.INetworkProperties>());
        kernel.Bind<Network.Interfaces.INetworkMatchmaking<EGameMode>>().FromInstance(Container.Resolve<Network.Interfaces.INetworkMatchmaking<EGameMode>>());
        kernel.Bind<SharedData>().FromInstance(Container.Resolve<SharedData>());
        kernel.Bind<Engine.Extensions.Unity.UnityResourceProviders.Interfaces.IUnityResourceProvider>().FromInstance(Container.Resolve<Engine.Extensions.Unity.UnityResourceProviders.Interfaces.IUnityResourceProvider>());
        kernel.Bind<Engine.Extensions.SceneNavigation.Interfaces.ISceneNavigation<ESceneType>>().FromInstance(Container.Resolve<Engine.Extensions.SceneNavigation.Interfaces.ISceneNavigation<ESceneType>>());
        kernel.Bind<IUnityAPI>().FromInstance(Container.Resolve<IUnityAPI>());
        kernel.Bind<Engine.Extensions.Unity.UnityTimeProvider.Interfaces.IUnityTimeProvider>().FromInstance(Container.Resolve<Engine.Extensions.Unity.UnityTimeProvider.Interfaces.IUnityTimeProvider>());
        kernel.Bind<Engine.Extensions.ConfigsProvider.Interfaces.IConfigsProvider<EConfigProperty>>().FromInstance(Container.Resolve<Engine.Extensions.ConfigsProvider.Interfaces.IConfigsProvider<EConfigProperty>>());
        kernel.Bind<General.ShopSkinsDataProvider.Interfaces.IShopSkinsDataProvider>().FromInstance(Container.Resolve<General.ShopSkinsDataProvider.Interfaces.IShopSkinsDataProvider>());
        kernel.Bind<General.SkinsDataProvider.Interfaces.ISkinsDataProvider>().FromInstance(Container.Resolve<General.SkinsDataProvider.Interfaces.ISkinsDataProvider>());
        kernel.Bind<IShopSkinsStorage>().FromInstance(Container.Resolve<IShopSkinsStorage>());
        kernel.Bind<Shared.Interfaces.ISharedRestartGameDataController>().FromInstance(Container.Resolve<Shared.Interfaces.ISharedRestartGameDataController>());
        kernel.Bind<GameCore.Lobby.Matchmaking.Interafeces.IMatchmakingRules>().FromInstance(Container.Resolve<GameCore.Lobby.Matchmaking.Interafeces.IMatchmakingRules>());
        kernel.Bind<IAppRuntime>().FromInstance(Container.Resolve<IAppRuntime>());
        kernel.Bind<IAnalyticsEvents>().FromInstance(Container.Resolve<IAnalyticsEvents>());
        kernel.Bind<IABTestsGroupsStorage>().FromInstance(Container.Resolve<IABTestsGroupsStorage>());
        kernel.Bind<IABTestsInternalDataProvider>().FromInstance(Container.Resolve<IABTestsInternalDataProvider>());
        kernel.Bind<IABTestsExternalDataProvider>().FromInstance(Container.Resolve<IABTestsExternalDataProvider>());
        kernel.Bind<IABTestLandingAreaTime>().FromInstance(Container.Resolve<IABTestLandingAreaTime>());
        kernel.Bind<IPlayerPrefsSecure>().FromInstance(Container.Resolve<IPlayerPrefsSecure>());
        // From here down, the types resolved are not in the constructor's own binding list: IAP,
        // analytics, localization, ads, video, external data and security data services.
        kernel.Bind<Engine.PluginWrappers.IAPs.Interfaces.IIAPController>().FromInstance(Container.Resolve<Engine.PluginWrappers.IAPs.Interfaces.IIAPController>());
        kernel.Bind<PluginWrappers.Analytics.Interface.IAnalytics>().FromInstance(Container.Resolve<PluginWrappers.Analytics.Interface.IAnalytics>());
        kernel.Bind<Engine.PluginWrappers.Localization.Interfaces.ITranslator>().FromInstance(Container.Resolve<Engine.PluginWrappers.Localization.Interfaces.ITranslator>());
        kernel.Bind<Engine.PluginWrappers.Advertisings.Interfaces.IAds>().FromInstance(Container.Resolve<Engine.PluginWrappers.Advertisings.Interfaces.IAds>());
        kernel.Bind<Engine.PluginWrappers.ShowVideo.Interfaces.IShowVideo>().FromInstance(Container.Resolve<Engine.PluginWrappers.ShowVideo.Interfaces.IShowVideo>());
        kernel.Bind<IExternalStringStorage>().FromInstance(Container.Resolve<IExternalStringStorage>());
        kernel.Bind<IExternalTextureStorage>().FromInstance(Container.Resolve<IExternalTextureStorage>());
        kernel.Bind<IExternalDataLoader>().FromInstance(Container.Resolve<IExternalDataLoader>());
        kernel.Bind<IExternalDataProvider>().FromInstance(Container.Resolve<IExternalDataProvider>());
        kernel.Bind<IExternalConfigProvider>().FromInstance(Container.Resolve<IExternalConfigProvider>());
        kernel.Bind<Engine.PluginWrappers.SecureData.DataProvider.Interfaces.ISecurityDataProvider>().FromInstance(Container.Resolve<Engine.PluginWrappers.SecureData.DataProvider.Interfaces.ISecurityDataProvider>());
    }

    /// <summary>
    /// Forwards the pause state to the runtime, then analytics, then the plugins bootstrapper; the
    /// null checks skip any that is unset.
    /// </summary>
    public void OnApplicationPause(bool state)
    {
        _applicationRuntime?.OnApplicationPause(state);
        _analyticsEvents?.OnApplicationPause(state);
        _pluginsBootstrapper?.OnApplicationPause(state);
    }

    /// <summary>
    /// Quit reaches only the runtime and the plugins bootstrapper; analytics receives pause
    /// notifications but no quit call here.
    /// </summary>
    public void OnApplicationQuit()
    {
        _applicationRuntime?.OnApplicationQuit();
        _pluginsBootstrapper?.OnApplicationQuit();
    }

    /// <summary>
    /// Disposes the network bootstrapper before the plugins bootstrapper; services resolved from
    /// Container are not disposed here.
    /// </summary>
    public void Dispose()
    {
        _networkBootstrapper?.Dispose();
        _pluginsBootstrapper?.Dispose();
    }
}
