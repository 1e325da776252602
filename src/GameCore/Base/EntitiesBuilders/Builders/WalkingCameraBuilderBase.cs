/*
 * Plays an intro camera flight before handing control to a spawned player. Build stores the
 * player, the spawn point and an optional callback. It then locks input, hides the HUD, hides the
 * avatar and weapons with collisions off, and starts the walking camera from a random airplane
 * spawn point. When the flight ends the player is spawned with a fade. Only after that spawn
 * completes are the camera stopped, input and HUD restored, the game camera switcher built and set
 * to third person, local input built and the callback invoked.
 */
using System;
using Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Common.WalkingCamera.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;

namespace GameCore.Base.EntitiesBuilders.Builders
{
    public class WalkingCameraBuilderBase : IWalkingCameraBuilder
    {
        private readonly ICameraControllerSwitcherBuilder _cameraSwitcherBuilder;
        private readonly ISpawnPointProviderWalkingCamera _spawnProviderWalking;
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IPlayerSpawnerBehavior _playerSpawner;
        private readonly IInputController _inputController;
        private readonly IWalkingCamera _walkingCamera;
        private readonly IInputBuilder _inputBuilder;
        private readonly IHudController _hudController;

        /// <summary>
        /// These three fields carry Build's arguments to the flight's completion handler; a second
        /// Build before that handler runs overwrites them.
        /// </summary>
        private IPlayer _player;
        private SpawnPointInfo _playerSpawnPoint;
        private Action _onPlayerSpawned;

        public WalkingCameraBuilderBase(ISpawnPointProviderWalkingCamera spawnPointProviderWalking,
            IInputController inputController,
            ICameraControllerSwitcherBuilder cameraControllerSwitcherBuilder,
            ICameraControllerSwitcher cameraControllerSwitcher,
            IPlayerSpawnerBehavior playerSpawner,
            IWalkingCamera walkingCamera,
            IInputBuilder inputBuilder,
            IHudController hudController)
        {
            _walkingCamera = walkingCamera;
            _inputBuilder = inputBuilder;
            _cameraSwitcher = cameraControllerSwitcher;
            _cameraSwitcherBuilder = cameraControllerSwitcherBuilder;
            _spawnProviderWalking = spawnPointProviderWalking;
            _inputController = inputController;
            _hudController = hudController;
            _playerSpawner = playerSpawner;
        }

        public void Build(IPlayer player, SpawnPointInfo playerSpawnPoint, Action onPlayerSpawned = null)
        {
            _player = player;
            _playerSpawnPoint = playerSpawnPoint;
            _onPlayerSpawned = onPlayerSpawned;

            WalkingCameraBegin();
        }

        private void WalkingCameraBegin()
        {
            _inputController.SetInputLockState(true);
            _hudController.DeactivateHudRoot();
            _player.AvatarsContainer.AvatarController.SetVisible(false);
            _player.AvatarsContainer.AvatarController.SetCollisionState(false);
            _player.WeaponsContainer.SetWeaponsVisibleState(false);

            var startPointCameraPosition = _spawnProviderWalking.GetRandomAirplaneSpawnPoint();
            // WalkingCameraEnd is passed as the completion callback, so the rest of the sequence
            // waits for the flight to finish.
            _walkingCamera.Play(startPointCameraPosition, WalkingCameraEnd);
        }

        private void WalkingCameraEnd()
        {
            _playerSpawner.SpawnPlayerWithFade(_player, _playerSpawnPoint, false, () =>
            {
                _walkingCamera.Stop();
                _inputController.SetInputLockState(false);
                _hudController.ActivateHudRoot();
                // The switcher is built on this player's avatar object before SetCameraController
                // selects third person on it.
                _cameraSwitcherBuilder.BuildGameCameraSwitcher(_player.AvatarTransformPoints.gameObject);
                _cameraSwitcher.SetCameraController(ECameraControllerType.ThirdPerson);
                _inputBuilder.BuildLocalPlayerInput(_player);
                // Runs last, once camera and input are ready; it may be null.
                _onPlayerSpawned?.Invoke();
            });
        }
    }
}
