/*
 * Prepares the login scene and starts connecting to a game server. The constructor builds a fresh
 * Zenject container and passes it to the shared container's Inject. Initialization then binds the
 * auto-connector and audio controllers and resolves them, together with scene navigation, shared
 * data and configs. It applies the saved volumes and the debug FPS display, then asks the
 * auto-connector to pick a server region and hands it a callback that loads the base scene.
 */
using General.AutoConnector.Controllers;
using General.AutoConnector.Interfaces;
using Infrastructures.MonoBehaviorStorages;
using Engine.Extensions.AudioController.Controllers;
using Engine.Extensions.AudioController.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.EntityFactory.Extensions;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure;
using GameCore.Shared;
using General.Enums;
using Zenject;

namespace Infrastructures
{
    public class LoginInfrastructure : InfrastructureTemplate
    {
        /// <summary>
        /// Owned by this instance. Scene navigation, shared data and configs are resolved from it
        /// without being bound here, so they must already be reachable through it when
        /// Initialization runs.
        /// </summary>
        private readonly DiContainer _container;

        public LoginInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();

            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // Returns null when the scene has no LoginMonoBehaviorStorage, and the FPS display
            // step below would then throw.
            var monoBehaviorStorage = UnityEngine.Object.FindObjectOfType<LoginMonoBehaviorStorage>();
            
            //Bind
            _container.Bind<IAutoConnector>().To<AutoConnector>().AsSingle();
            _container.Bind<IAudioController2D>().To<AudioController2D>().AsSingle();
            _container.Bind<IAudioController3D>().To<AudioController3D>().AsSingle();
            // AsSingle gives one instance per container, created lazily on the first Resolve.
            _container.Bind<IAudioController>().To<SimpleAudioController>().AsSingle();
            
            //Resolve
            var autoConnector = _container.Resolve<IAutoConnector>();
            var sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
            var sharedData = _container.Resolve<SharedData>();
            var configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>();
            var audioController = _container.Resolve<IAudioController>();

            audioController.Initialize2DAudio("Sounds/Login",
                                                5,
                                                "Sounds/Common");
            
            audioController.SetMusicVolume(sharedData.MusicVolume);
            audioController.SetSoundsVolume(sharedData.SoundVolume);
            
            // The FPS counter is shown only when the IsDebugBuild config value is true.
            monoBehaviorStorage.FpsDisplay.SetState(configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));
            
            // The region list is handed over as an array. The lambda switches to the base scene
            // through scene navigation whenever the auto-connector invokes it.
            autoConnector.ConnectToBestServer(
                new[]
                {
                    CloudRegionCode.asia,
                    CloudRegionCode.ru,
                    CloudRegionCode.eu,
                    CloudRegionCode.us,
                    CloudRegionCode.jp,
                    CloudRegionCode.cae
                },
                () =>
                {
                    sceneNavigation.LoadScene(ESceneType.Base);
                }
            );
            
            // Registered with UnityEventMediator only after the connection attempt has been
            // started.
            UnityEventMediator.Register(autoConnector);
        }
    }
}
