/*
 * Runs the local client through the start of a survival match: the waiting area, the airplane
 * flight, the parachute drop and the first moment on the ground. Initialize resolves its services
 * from the Zenject container and limits the HUD to fist attack. It also turns damage off for local
 * characters. On the master client it picks the airplane's start and finish points and publishes
 * their ids as network properties. When the landing area completes, the round starts, every player
 * gets a parachute and PreparingToFlight reads those ids back to build the airplane. After that,
 * the fade callback, the jump and the ground-touch event each move to the next stage, rebinding
 * IInputBuilder and updating the analytics game stage.
 */
using System.Linq;
using Zenject;
using UnityEngine;
using System;
using General.AnalyticsEvents.Enums;
using General.AnalyticsEvents.Interfaces;
using General.Enums;
using General.ScreenFade.Interfaces;
using GameCore.Game.Common.Barrels.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Bots.Interfaces;
using GameCore.Game.Common.Characters.CharacterStorage.Interfaces;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Decals.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using GameCore.Game.Common.GameRound.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Controllers;
using GameCore.Game.Common.InputController.Enums;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Common.Map.Radar.Interfaces;
using GameCore.Game.Survival.DeathArea.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces.Factories;
using GameCore.Game.Survival.Landing.Parachute.Interfaces.Factories;
using Network.Interfaces;
using Engine.Extensions.ConfigsProvider.Interfaces;
using Engine.Extensions.Unity.Interfaces;
using Engine.Extensions.WindowFSM.Interfaces;
using GameCore.Game.Survival.SpawnPoints.Interfaces;
using GameCore.Game.Common.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Characters.CharacterEvents.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Survival.AliveCounterBehavior.Interfaces;
using Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;

namespace GameCore.Game.Survival.Operations.Implementations
{
    public class LandingOperationsSurvival : ILandingOperationsSurvival, IUpdatable, IDisposable
    {
        /// <summary>
        /// LevelOne and LevelThree are passed as the round's animation levels and all three as its
        /// sound levels; LevelThree is also the argument given to GetRandomFreeSpawnPoint.
        /// </summary>
        private const float TimeAnimationLevelOne = 30;
        private const float TimeAnimationLevelTwo = 20;
        private const float TimeAnimationLevelThree = 10;
        private const float CountSpawnedForRunDeathArea = 0.75f;
        /// <summary>
        /// Offset and pitch clamp given to the avatar camera while parachuting, right after
        /// switching to the third-person controller.
        /// </summary>
        private static readonly Vector3 CameraAirdropOffset = new Vector3(1, 2.5f, -10);
        private static readonly Vector2 CameraAirdropAngleClamp = new Vector2(-70, 30);

        /// <summary>
        /// Keys of the network properties the master writes in Initialize and every client reads as
        /// string ids in PreparingToFlight.
        /// </summary>
        private const string StartAirplanePointPropertyName = "startAirplanePoint";
        private const string FinishAirplanePointPropertyName = "finishAirplanePoint";
        /// <summary>
        /// Used both to resolve services and, at each stage, to rebind IInputBuilder to a different
        /// builder type.
        /// </summary>
        private readonly DiContainer _container;

        private IPlayer _localPlayer;
        private IPlayerSpawnerBehavior _playerSpawner;
        private IHudController _hudController;
        private IAirplaneController _airplaneController;
        private IInputBuilder _inputBuilder;
        private IInputController _inputController;
        private IGameRoundController _gameRoundController;
        private IScreenFadeController _screenFade;
        private IInventoryOperationsSurvival _inventoryOperations;
        private ICameraControllerSwitcher _cameraControllerSwitcher;
        private Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders.ICameraControllerSwitcherBuilder _cameraControllerSwitcherBuilder;
        private INetworkProperties _networkProperties;
        private IDecalController _decalController;
        private IConfigsProvider<EConfigProperty> _configsProvider;
        private IRadar _radarController;
        private IDeathAreaController _deathAreaController;
        private ICharactersStorage _charactersStorage;
        private IWindowFSM<EGameWindowType> _windowFsm;
        private IAliveCounterBehavior _aliveCounterBehavior;
        private IAnalyticsEvents _analytics;
        private IBarrelsStorage _barrelsStorage;

        /// <summary>
        /// Set at the end of JumpFromAirplane so the automatic path and the button path together
        /// trigger the jump only once.
        /// </summary>
        private bool _playerJumpedFromAirplane;

        /// <summary>
        /// Only stores the container; every other field stays null until Initialize runs.
        /// </summary>
        public LandingOperationsSurvival(DiContainer container)
        {
            _container = container;
        }

        public void Initialize(IPlayer localPlayer, IInventoryOperationsSurvival inventoryOperations)
        {
            _localPlayer = localPlayer;
            _inventoryOperations = inventoryOperations;

            _playerSpawner = _container.Resolve<IPlayerSpawnerBehavior>();
            _hudController = _container.Resolve<IHudController>();
            _inputController = _container.Resolve<IInputController>();
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _gameRoundController = _container.Resolve<IGameRoundController>();
            _screenFade = _container.Resolve<IScreenFadeController>();
            _cameraControllerSwitcher = _container.Resolve<ICameraControllerSwitcher>();
            _cameraControllerSwitcherBuilder = _container.Resolve<Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders.ICameraControllerSwitcherBuilder>();
            _networkProperties = _container.Resolve<INetworkProperties>();
            _decalController = _container.Resolve<IDecalController>();
            _configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>();
            _radarController = _container.Resolve<IRadar>();
            _charactersStorage = _container.Resolve<ICharactersStorage>();
            _windowFsm = _container.Resolve<IWindowFSM<EGameWindowType>>();
            _aliveCounterBehavior = _container.Resolve<IAliveCounterBehavior>();
            _analytics = _container.Resolve<IAnalyticsEvents>();
            _barrelsStorage = _container.Resolve<IBarrelsStorage>();
            var landingAreaController = _container.Resolve<IGameRoundLandingAreaController>();
            var networkEventSystem = _container.Resolve<INetworkEventSystem>();
            var barrelsSpawner = _container.Resolve<IBarrelsSpawner>();


            // The completion handler is registered before the landing area controller is
            // initialized, so it is already attached when that controller starts.
            landingAreaController.AddOnComplete(LandingAreaOnComplete);
            landingAreaController.Initialize();

            // Decals show nicknames but not HP, and are visible at all only when the IsDebugBuild
            // config flag is set.
            _decalController.SetVisibleHp(false);
            _decalController.SetVisibleNickname(true);
            _decalController.SetVisible(_configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));

            // Only the master chooses the route: a random start point, then the point farthest
            // from it as the finish, both shared as ids so all clients build the same airplane.
            if (_networkProperties.LocalPlayerIsMaster)
            {
                var spawnPointProvider = _container.Resolve<ISpawnPointProviderAirplane>();
                var airplanePointInfo = spawnPointProvider.GetRandomAirplaneSpawnPoint();
                var airplaneFinishPointInfo = spawnPointProvider.GetFarAirplaneSpawnPoint(airplanePointInfo.Position);

                _networkProperties.SetProperty(StartAirplanePointPropertyName, airplanePointInfo.Id);
                _networkProperties.SetProperty(FinishAirplanePointPropertyName, airplaneFinishPointInfo.Id);
            }

            // A client that becomes master spawns barrels only if none are stored yet, the same
            // check LandingAreaOnComplete makes, so an existing set is not spawned again.
            networkEventSystem.OnChangeMaster += masterId =>
            {
                if (networkEventSystem.LocalPlayerIsMaster && _barrelsStorage.Count == 0)
                {
                    barrelsSpawner.CreateAndSpawnBarrels(60);
                }
            };

            // Waiting-area HUD: weapon, inventory, aid kit and armor elements are off and only the
            // fist attack button is on.
            _hudController.SetWeaponButtonsState(false);
            _hudController.SetElementState(EHudControllerElement.InventoryButton, false);
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            _hudController.SetElementState(EHudControllerElement.FistAttackButton, true);

            // The local player is placed at a free landing-area spawn point and given a walking
            // camera before the default weapon is selected.
            var spawnPointProviderLandingArea = _container.Resolve<ISpawnPointProviderLandingArea>();
            var spawnPoint = spawnPointProviderLandingArea.GetRandomFreeSpawnPoint(TimeAnimationLevelThree);

            _container.Resolve<IWalkingCameraBuilder>().Build(_localPlayer, spawnPoint);
            _container.Resolve<IWeaponDefaultSelector>().Select();

            // Damage is disabled for characters already stored and for any added later;
            // SetActiveTakeDamage changes only local ones. AirplaneInFlight re-enables it when a
            // character touches the ground.
            foreach (var character in _charactersStorage.GetCharacters())
            {
                SetActiveTakeDamage(character, false);
            }
            _charactersStorage.OnAddCharacter += (ICharacter character) => { SetActiveTakeDamage(character, false); };

            _analytics.AnalyticsBattleFinishController.SetGameStage(EStageGameType.Airport);
        }

        private void LandingAreaOnComplete()
        {
            if (_networkProperties.LocalPlayerIsMaster && _barrelsStorage.Count == 0)
            {
                _container.Resolve<IBarrelsSpawner>().CreateAndSpawnBarrels(60);
            }

            _windowFsm.Advance(EGameWindowType.NothingWindow);
            // The alive counter's maximum is the number of characters stored at the moment the
            // landing area completes.
            _aliveCounterBehavior.SetMaxCharactersCount(_charactersStorage.CharactersCount);
            _gameRoundController.Initialize(EGameMode.Survival);
            _gameRoundController.SetTimeAnimationLevels(TimeAnimationLevelOne, TimeAnimationLevelThree);
            _gameRoundController.SetTimeSoundsLevels(TimeAnimationLevelOne, TimeAnimationLevelTwo, TimeAnimationLevelThree);
            _hudController.HideAllElements();
            // WeaponsContainer is null-checked here, but DefaultWeapon and its AimBehavior are
            // not.
            _localPlayer.WeaponsContainer?.DefaultWeapon.AimBehavior.StopAim();

            // Every player, not only the local one, gets a parachute controller before the flight.
            var parachuteFactory = _container.Resolve<IParachuteFactory>();
            foreach (var character in _charactersStorage.GetPlayers())
            {
                character.AvatarsContainer.SetParachuteController(parachuteFactory.CreateParachute(character));
            }

            // The flight stage starts only if the round is still in progress when the fade's
            // callback runs; otherwise FinishFastFade is not called. AirplaneInFlight uses the
            // airplane created in PreparingToFlight, so that callback must run after
            // PreparingToFlight.
            _screenFade.BeginFastFade(
                completeCallback: () =>
                {
                    if (_gameRoundController.RoundInProgress)
                    {
                        AirplaneInFlight();
                        _screenFade.FinishFastFade();
                    }
                });

            PreparingToFlight();
        }

        /// <summary>
        /// The casts expect the master's properties to hold string ids. The airplane is bound into
        /// the container so that later resolvers receive it. LandingInputBuilder is bound here but
        /// resolved only in AirplaneInFlight. Bots start their flight and the death area starts at
        /// its configured size.
        /// </summary>
        private void PreparingToFlight()
        {
            var startAirplanePointId = (string)_networkProperties.GetProperty(StartAirplanePointPropertyName);
            var finishAirplanePointId = (string)_networkProperties.GetProperty(FinishAirplanePointPropertyName);

            var airplaneFactory = _container.Resolve<IAirplaneFactory>();
            _airplaneController = airplaneFactory.CreateAirplane(startAirplanePointId, finishAirplanePointId);

            _airplaneController.OnJumpArea += AirplaneOnJumpArea;
            _container.Bind<IAirplaneController>().FromInstance(_airplaneController);

            _container.Rebind<IInputBuilder>().To<LandingInputBuilder>().AsSingle();
            _container.Resolve<IBotSurvivalController>().StartFlight(_airplaneController);

            var configsProvider = _container.Resolve<IConfigsProvider<EConfigProperty>>();
            _deathAreaController = _container.Resolve<IDeathAreaController>();
            _deathAreaController.Initialize(configsProvider.GetFloatValue(EConfigProperty.DeathAreaStartSize));
            _deathAreaController.Run();
        }

        private void AirplaneInFlight()
        {
            // Each lambda captures its own loop variable, since C# gives each foreach iteration a
            // new variable, so each character re-enables only its own damage on landing.
            foreach (var character in _charactersStorage.GetCharacters())
            {
                character.AvatarHittingController.OnTouchGround += () => { SetActiveTakeDamage(character, true); };
            }

            _hudController.SetElementState(EHudControllerElement.Crosshire, false);
            // Movement input is zeroed before the airplane camera takes over, so the avatar does
            // not keep walking during the flight.
            _localPlayer.Model.SetMoveDirection(Vector2.zero);
            _decalController.SetVisible(false);

            _cameraControllerSwitcherBuilder.BuildAirplaneCameraSwitcher(_airplaneController);
            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.Airplane);

            // Picks up the LandingInputBuilder bound in PreparingToFlight and builds the player's
            // flight input with it.
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _inputBuilder.BuildLocalPlayerInput(_localPlayer);

            _analytics.AnalyticsBattleFinishController.SetGameStage(EStageGameType.Flight);
        }

        /// <summary>
        /// Entering the jump area (true) enables the airdrop button. Leaving it (false) forces the
        /// jump, so a player who never presses the button still jumps at the area's exit.
        /// </summary>
        private void AirplaneOnJumpArea(bool inArea)
        {
            if (inArea)
            {
                _inputController.SubscribeButtons(EInputEvents.AirdropButton, JumpFromAirplaneWithButton);
                _hudController.SetElementState(EHudControllerElement.AirdropButton, true);
            }
            else
            {
                JumpFromAirplane();
            }
        }

        /// <summary>
        /// Only the button path records a manual landing before sharing the jump logic.
        /// </summary>
        private void JumpFromAirplaneWithButton()
        {
            _analytics.AnalyticsBattleFinishController.SetUseManualLanding();
            JumpFromAirplane();
        }

        private void JumpFromAirplane()
        {
            if (_playerJumpedFromAirplane)
            {
                return;
            }

            // The airplane event and the button are unhooked first, so neither can call back into
            // the jump.
            _airplaneController.OnJumpArea -= AirplaneOnJumpArea;
            _inputController.UnSubscribeButtons(EInputEvents.AirdropButton, JumpFromAirplaneWithButton);

            _localPlayer.AvatarsContainer.AvatarController.SetWalkAudioState(false);
            _localPlayer.AvatarsContainer.AvatarController.InputMoveAxis(Vector2.zero);
            // All HUD elements are shown and then the combat ones are hidden, which leaves only
            // the remaining elements visible during the descent.
            _hudController.ShowAllElements();
            _hudController.SetElementState(EHudControllerElement.ActionButton, false);
            _hudController.SetElementState(EHudControllerElement.AirdropButton, false);
            _hudController.SetElementState(EHudControllerElement.SniperScope, false);
            _hudController.SetElementState(EHudControllerElement.CrosshireHit, false);
            _hudController.SetWeaponButtonsState(false);
            _hudController.SetElementState(EHudControllerElement.FistAttackButton, false);
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            _hudController.SetElementState(EHudControllerElement.JumpButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);

            _decalController.SetVisible(_configsProvider.GetBooleanValue(EConfigProperty.IsDebugBuild));

            // The airplane camera stops late-updating and the avatar camera is reparented to the
            // CameraParent point before the spawn. The avatar camera's late update is turned on
            // only after the spawn, so one camera at a time drives the view.
            _airplaneController.AirplaneCameraController.SetLateUpdateState(false);

            _localPlayer.AvatarsContainer.AvatarCameraController.SetCameraParent(_localPlayer.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.CameraParent.ToString()));

            // The local player is spawned at the airplane's current jump point for the airdrop.
            _playerSpawner.SpawnPlayerAirdrop(_localPlayer, _airplaneController.GetJumpPoint());

            _localPlayer.AvatarsContainer.AvatarCameraController.SetLateUpdateState(true);
            _localPlayer.AvatarsContainer.AvatarAnimationController.SetMoveDirectionUpdateState(false);

            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.ThirdPerson);
            _localPlayer.AvatarsContainer.AvatarCameraController.SetCameraOffsets(CameraAirdropOffset);
            _localPlayer.AvatarsContainer.AvatarCameraController.SetCameraAngleClamp(CameraAirdropAngleClamp);
            _localPlayer.AvatarsContainer.ParachuteController.InitializeAirdrop(1);

            // Rebind followed by Resolve replaces the flight input with airdrop input from a new
            // AirdropInputBuilder.
            _container.Rebind<IInputBuilder>().To<AirdropInputBuilder>().AsSingle();
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _inputBuilder.BuildLocalPlayerInput(_localPlayer);

            // Ground contact for the local player is handled once by OnTouchGroundForLocalPlayer,
            // which removes this subscription itself.
            _localPlayer.AvatarsContainer.AvatarHittingController.OnTouchGround += OnTouchGroundForLocalPlayer;

            _playerJumpedFromAirplane = true;
            _radarController.Show();

            _analytics.AnalyticsBattleFinishController.SetGameStage(EStageGameType.Landing);
        }

        /// <summary>
        /// Switches to first-person with ground HUD, walk audio and movement animation. It
        /// unsubscribes so it runs only on the first contact. It then binds GameInputBuilder
        /// AsCached and wires the action and aid kit buttons to the inventory operations.
        /// </summary>
        private void OnTouchGroundForLocalPlayer()
        {
            _cameraControllerSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
            _hudController.SetElementState(EHudControllerElement.FistAttackButton, true);
            _hudController.SetElementState(EHudControllerElement.Crosshire, true);
            _hudController.SetElementState(EHudControllerElement.JumpButton, true);

            _localPlayer.AvatarsContainer.AvatarController.SetWalkAudioState(true);
            _localPlayer.AvatarsContainer.AvatarAnimationController.SetMoveDirectionUpdateState(true);
            _localPlayer.AvatarsContainer.AvatarHittingController.OnTouchGround -= OnTouchGroundForLocalPlayer;

            _container.Rebind<IInputBuilder>().To<GameInputBuilder>().AsCached();
            _inputBuilder = _container.Resolve<IInputBuilder>();
            _inputBuilder.BuildLocalPlayerInput(_localPlayer);

            _inputController.SubscribeButtons(EInputEvents.ActionButton, _inventoryOperations.OpenAndCollectDropItems);
            _inputController.SubscribeButtons(EInputEvents.AidKitButton, _inventoryOperations.TryToUseAidKit);

            _analytics.AnalyticsBattleFinishController.SetGameStage(EStageGameType.Game);
        }

        /// <summary>
        /// Non-local characters are ignored, so damage toggling applies only to characters owned by
        /// this client.
        /// </summary>
        private void SetActiveTakeDamage(ICharacter character, bool state)
        {
            if (character.IsLocal)
                character.AvatarHittingController.SetActiveTakeDamage(state);
        }

        public void CustomUpdate(float deltaTime)
        {
        }

        public void Dispose()
        {
            // The airplane exists only after PreparingToFlight, hence the null-conditional call.
            _airplaneController?.Dispose();
        }
    }
}
