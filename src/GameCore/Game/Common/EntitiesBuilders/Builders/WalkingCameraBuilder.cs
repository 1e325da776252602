/*
 * Runs the pre-spawn flyover for the local player and then spawns them. Build stores the player,
 * spawn point and optional callback, hides and locks the player, and starts the walking camera.
 * Its completion callback spawns the player with a fade and hands control back by building the
 * camera switcher and input. The stored fields are shared between these steps, so a second Build
 * before the camera ends replaces what the pending spawn uses.
 */
using System;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.InputController.Interfaces;
using GameCore.Game.Common.SpawnPoints.Interfaces;
using GameCore.Game.Common.WalkingCamera.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class WalkingCameraBuilder : Interfaces.IWalkingCameraBuilder
    {
        private readonly ICameraControllerSwitcherBuilder _cameraSwitcherBuilder;
        private readonly ISpawnPointProviderWalkingCamera _spawnProviderWalking;
        private readonly ICameraControllerSwitcher _cameraSwitcher;
        private readonly IPlayerSpawnerBehavior _playerSpawner;

        private readonly GameRound.Interfaces.IGameRoundController _gameRoundController;
        private readonly GameRound.Interfaces.IGameRoundLandingAreaController _gameRoundLandingAreaController;

        private readonly IInputController _inputController;
        private readonly IWalkingCamera _walkingCamera;
        private readonly IInputBuilder _inputBuilder;
        private readonly IHudController _hudController;

        /// <summary>
        /// Player, spawn point and callback are set by Build and read only when the walking camera
        /// finishes.
        /// </summary>
        private IPlayer _player;

        private SpawnPointInfo _playerSpawnPoint;

        private Action _onPlayerSpawned;

        public WalkingCameraBuilder(ISpawnPointProviderWalkingCamera spawnPointProviderWalking,
            IInputController inputController, ICameraControllerSwitcherBuilder cameraControllerSwitcherBuilder,
            ICameraControllerSwitcher cameraControllerSwitcher, IPlayerSpawnerBehavior playerSpawner,
            IWalkingCamera walkingCamera, IInputBuilder inputBuilder, IHudController hudController,
            GameRound.Interfaces.IGameRoundController gameRoundController,
            GameRound.Interfaces.IGameRoundLandingAreaController gameRoundLandingAreaController)
        {
            _walkingCamera = walkingCamera;
            _inputBuilder = inputBuilder;

            _cameraSwitcher = cameraControllerSwitcher;
            _cameraSwitcherBuilder = cameraControllerSwitcherBuilder;

            _spawnProviderWalking = spawnPointProviderWalking;
            _inputController = inputController;
            _hudController = hudController;
            _playerSpawner = playerSpawner;

            _gameRoundController = gameRoundController;
            _gameRoundLandingAreaController = gameRoundLandingAreaController;
        }

        public void Build(IPlayer player, SpawnPointInfo playerSpawnPoint, Action onPlayerSpawned = null)
        {
            _player = player;
            _playerSpawnPoint = playerSpawnPoint;
            // May be null; it is invoked with a null check after spawning.
            _onPlayerSpawned = onPlayerSpawned;

            WalkingCameraBegin();
        }

        private void WalkingCameraBegin()
        {
            // Input stays locked and the HUD root inactive until the spawn callback below reverses
            // them.
            _inputController.SetInputLockState(true);
            _hudController.DeactivateHudRoot();
            _player.AvatarsContainer.AvatarController.SetVisible(false);
            _player.AvatarsContainer.AvatarController.SetCollisionState(false);
            _player.WeaponsContainer.SetWeaponsVisibleState(false);

            var spawnPoint = _spawnProviderWalking.GetRandomAirplaneSpawnPoint();
            // The flyover starts from a random airplane spawn point, separate from the player's
            // own spawn point.
            _walkingCamera.Play(spawnPoint, WalkingCameraEnd);
        }

        private void WalkingCameraEnd()
        {
            // If neither round controller reports a round in progress, no spawn happens and input,
            // HUD and avatar stay as WalkingCameraBegin left them.
            if (_gameRoundController.RoundInProgress || _gameRoundLandingAreaController.RoundInProgress)
            {
                // Everything in this callback runs only after the spawner reports the spawn done.
                _playerSpawner.SpawnPlayerWithFade(_player, _playerSpawnPoint, false, () =>
                {
                    _walkingCamera.Stop();
                    _inputController.SetInputLockState(false);
                    _hudController.ActivateHudRoot();
                    // The camera switcher is built on the avatar's transform points object before
                    // SetCameraController selects first person on it.
                    _cameraSwitcherBuilder.BuildGameCameraSwitcher(_player.AvatarTransformPoints.gameObject);
                    _cameraSwitcher.SetCameraController(ECameraControllerType.FirstPerson);
                    _inputBuilder.BuildLocalPlayerInput(_player);
                    // The caller's callback runs last, after camera, input and HUD are ready.
                    _onPlayerSpawned?.Invoke();
                });
            }
        }
    }
}
