/*
 * Builds the plugin services once at start-up, registers each instance in the Zenject container,
 * and forwards application pause and quit to analytics. Bind must run first. It creates a root
 * GameObject that survives scene loads and initializes the analytics, IAP and ads controllers. It
 * also creates the translator and chains string storage and a data loader into a data provider
 * that feeds the config provider, and only then binds everything. The other methods null-check the
 * fields Bind fills, so calling them before Bind does nothing. Dispose releases the four
 * controllers kept in fields and destroys the root object.
 */
using System;
using System.Collections.Generic;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Extensions.Unity.UnityResourceProviders.Interfaces;
using Engine.PluginWrappers.Advertisings.Enums;
using Engine.PluginWrappers.Advertisings.Interfaces;
using Engine.PluginWrappers.Advertisings.UnityAdsSDK;
using Engine.PluginWrappers.Cryptography.Controllers;
using Engine.PluginWrappers.ExternalProvider.Controllers;
using Engine.PluginWrappers.ExternalProvider.Enums;
using Engine.PluginWrappers.ExternalProvider.Interfaces;
using Engine.PluginWrappers.IAPs.Controllers;
using Engine.PluginWrappers.IAPs.Interfaces;
using Engine.PluginWrappers.Localization.Controllers;
using Engine.PluginWrappers.Localization.Interfaces;
using Engine.PluginWrappers.SecureData.DataProvider.Controllers;
using Engine.PluginWrappers.SecureData.DataProvider.Interfaces;
using Engine.PluginWrappers.ShowVideo.Controllers;
using Engine.PluginWrappers.ShowVideo.Interfaces;
using PluginWrappers.Analytics.Controllers;
using PluginWrappers.Analytics.Interface;
using UnityEngine;
using Zenject;

namespace PluginWrappers
{
    public class PluginsBootstrapper : IDisposable
    {
        private const string PluginsObjectName = "_Plugins";
        private const string UnityAdsGameId = "unity-ads-game";
        /// <summary>
        /// Key string handed to the EncryptController that backs ISecurityDataProvider.
        /// </summary>
        private const string RemoteDataPassword = "1073741824";
        private const string ABTestsFileId = "ab_tests";

        /// <summary>
        /// Bind resolves from this container and registers into it, so ISKUDataProvider,
        /// IUnityResourceProvider and IUnityAPI must already be bound.
        /// </summary>
        private readonly DiContainer _container;

        private GameObject _pluginsObject;
        private IAnalytics _analytics;
        private IAPController _iapController;
        private ITranslator _translator;
        private UnityAdsController _ads;

        public PluginsBootstrapper(DiContainer container)
        {
            _container = container;
        }

        public void Bind()
        {
            _pluginsObject = new GameObject(PluginsObjectName);
            // Keeps the object handed to the ads controller alive across scene loads until Dispose
            // destroys it.
            UnityEngine.Object.DontDestroyOnLoad(_pluginsObject);

            _analytics = new AnalyticsController();
            _analytics.Initialize();

            // Zenject's Resolve throws when nothing is bound, which stops Bind after analytics is
            // already initialized.
            _iapController = new IAPController(_container.Resolve<ISKUDataProvider>());
            _iapController.Initialize();

            _translator = new I2Translator(_container.Resolve<IUnityResourceProvider>());

            _ads = new UnityAdsController(UnityAdsGameId);
            _ads.Initialize(_pluginsObject, _container.Resolve<IUnityAPI>(), EAdsType.Interstitial | EAdsType.Rewarded);

            // These exact storage and loader objects are bound below, so consumers share the
            // instances the provider chain uses.
            var stringStorage = new ExternalStringStorage();
            var dataLoader = new ExternalDataLoader();
            var dataProvider = new ExternalDataProvider(dataLoader, stringStorage);
            var configProvider = new ExternalConfigProvider(dataProvider);
            configProvider.Initialization(new Dictionary<EConfigType, string> { { EConfigType.ABTests, ABTestsFileId } });

            // All bindings come after construction, so a failure above registers none of them.
            _container.Bind<IAnalytics>().FromInstance(_analytics);
            _container.Bind<IIAPController>().FromInstance(_iapController);
            _container.Bind<ITranslator>().FromInstance(_translator);
            _container.Bind<IAds>().FromInstance(_ads);
            // Created inline and kept in no field, so Dispose does not reach this instance.
            _container.Bind<IShowVideo>().FromInstance(new ShowVideoController());
            _container.Bind<IExternalStringStorage>().FromInstance(stringStorage);
            _container.Bind<IExternalTextureStorage>().FromInstance(new ExternalTextureStorage());
            _container.Bind<IExternalDataLoader>().FromInstance(dataLoader);
            _container.Bind<IExternalDataProvider>().FromInstance(dataProvider);
            _container.Bind<IExternalConfigProvider>().FromInstance(configProvider);
            _container.Bind<ISecurityDataProvider>().FromInstance(new SecurityDataProvider(new EncryptController(RemoteDataPassword)));
        }

        public void OnApplicationPause(bool state)
        {
            _analytics?.OnApplicationPause(state);
        }

        public void OnApplicationQuit()
        {
            // Quit reaches analytics only as a pause with true.
            _analytics?.OnApplicationPause(true);
        }

        public void Dispose()
        {
            _analytics?.Dispose();
            _iapController?.Dispose();
            _translator?.Dispose();
            _ads?.Dispose();

            // Unity's overloaded null check also skips an object Unity has already destroyed.
            if (_pluginsObject != null)
                UnityEngine.Object.Destroy(_pluginsObject);
        }
    }
}
