/*
 * Sets up the loading scene. It creates its own DI container, hands it to the shared container's
 * Inject, binds a scene-load progress bar controller and an auto-connector, and tags analytics
 * with the loading scene and stage. If restart data is stored, it connects to the best of a fixed
 * list of cloud regions, then joins or creates a room from the stored map and mode. On success it
 * loads the game scene and on failure the base scene; otherwise it only initializes the progress
 * bar. Both controllers are registered with the Unity event mediator last.
 */
using Engine.Entities.SceneLoadProgressBar.Controllers;
using Engine.Entities.SceneLoadProgressBar.Enums;
using Engine.Entities.SceneLoadProgressBar.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.SceneNavigation.Interfaces;
using Engine.Extensions.Unity.UnityApi.Interfaces;
using Engine.Infrastructure;
using Engine.LBV.Controllers;
using GameCore.Lobby.Matchmaking.Interafeces;
using GameCore.UI.Elements.MatchStarter.Interfaces;
using General.ABTests.Interfaces;
using General.AnalyticsEvents.Constants;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.AutoConnector.Enums;
using General.AutoConnector.Interfaces;
using General.Constants;
using General.Enums;
using Infrastructures.MonoBehaviorStorages;
using Network.Constants;
using Network.Interfaces;
using Shared.Interfaces;
using UnityEngine;
using UnityEventMediator = Engine.Extensions.Unity.UnityEventMediator;
using Zenject;
using IAutoConnector = General.AutoConnector.Interfaces.IAutoConnector;
using UnityWebRequest = UnityEngine.Networking.UnityWebRequest;

namespace Infrastructures
{
    public class LoadingInfrastructure : InfrastructureTemplate
    {
        /// <summary>
        /// This container has no parent, so every binding Initialization resolves but does not make
        /// itself must be added by sharedContainer.Inject first.
        /// </summary>
        private readonly DiContainer _container;

        /// <summary>
        /// The base class receives the IUnityAPI resolved from the shared container, not from the
        /// local one.
        /// </summary>
        public LoadingInfrastructure(SharedContainer sharedContainer) : base(sharedContainer.Container.Resolve<IUnityAPI>())
        {
            _container = new DiContainer();
            sharedContainer.Inject(_container);
        }

        public override void Initialization()
        {
            // FindObjectOfType returns null when the scene has no such storage, and the
            // ProgressBarControllerView access below would then throw.
            var monoBehaviorStorage = Object.FindObjectOfType<LoadingMonoBehaviorStorage>();
                
            var progressBarController = new SceneLoadProgressBarController<ESceneType>(_container.Resolve<ISceneNavigation<ESceneType>>());

            _container
                .Bind<ISceneLoadProgressBarController>()
                .FromInstance(progressBarController);
            
            // AsSingle makes the autoConnector resolved below the same instance any other
            // IAutoConnector consumer of this container gets.
            _container
                .Bind<IAutoConnector>()
                .To<General.AutoConnector.Controllers.AutoConnector>()
                .AsSingle();
            
            // The view is attached under EProgressBarLogicUnit before either branch uses the
            // controller.
            _container
                .Resolve<ISceneLoadProgressBarController>()
                .Bind<EProgressBarLogicUnit>(monoBehaviorStorage.ProgressBarControllerView);

            var autoConnector = _container.Resolve<IAutoConnector>();
            var sceneNavigation = _container.Resolve<ISceneNavigation<ESceneType>>();
            var configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>(); 
            var restartGameDataController = _container.Resolve<ISharedRestartGameDataController>(); 
            var logger = _container.Resolve<IAnalyticsEvents>();
            logger.SetCurrentScene(ESceneType.Loading);
            logger.AnalyticsBattleFinishController.SetGameStage(EStageGameType.Load);
            // The auto-restart flag is true exactly when the restart branch below is taken.
            logger.AnalyticsBattleStartController.SetAutoRestart(restartGameDataController.HasData );
            if (restartGameDataController.HasData)
            {
                autoConnector.ConnectToBestServer(new[] { CloudRegionCode.asia, CloudRegionCode.ru, CloudRegionCode.eu, CloudRegionCode.us, CloudRegionCode.jp, CloudRegionCode.cae }, () =>
                {
                    // Example: a stored Deathmatch restart uses MaxCharactersCountInDeathmatch,
                    // and any other mode uses the Survival limit; the same count sizes the room
                    // and builds the matchmaking filter.
                    var maxCharactersCount = restartGameDataController.GetData().GameMode == EGameMode.Deathmatch ? configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInDeathmatch) : configsProvider.GetIntegerValue(EConfigProperty.MaxCharactersCountInSurvival);
                    _container.Resolve<INetworkMatchmaking<EGameMode>>().JoinOrCreateRoom(restartGameDataController.GetData().MapKey, maxCharactersCount, restartGameDataController.GetData().GameMode, _container.Resolve<IMatchmakingRules>().GetSqlFilter(restartGameDataController.GetData().GameMode, maxCharactersCount), _container.Resolve<GameCore.Shared.SharedData>().PlayerDangerInternal, _container.Resolve<IABTestLandingAreaTime>().GroupId,  result =>
                    {
                        // The stored restart is removed before branching, so it is consumed once
                        // whether the join succeeded or failed.
                        restartGameDataController.RemoveData();
                        if (result)
                        {
                            sceneNavigation.LoadSceneAsync(ESceneType.Game);
                        }
                        else
                        {
                            sceneNavigation.LoadScene(ESceneType.Base);
                        }
                    });
                });
            }
            else
            {
                // Only this branch initializes the progress bar; the restart path goes straight to
                // connecting.
                progressBarController.Initialization();
            }

            // Registration runs in both branches, after any connection request has already been
            // started.
            UnityEventMediator.Register(autoConnector);
            UnityEventMediator.Register(progressBarController);
        }
    }
}
