/*
 * Builds camera controller switchers and is disposable. Initialize takes the player and the camera
 * type used after respawn. One build method creates a switcher for a player view GameObject, and
 * the other creates one for an airplane controller.
 */
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using UnityEngine;

namespace Scripts.ShooterEngine.GameCore.Game.Common.CameraControllerSwitcher.Interfaces.Builders {
    public interface ICameraControllerSwitcherBuilder : System.IDisposable {
        void Initialize(IPlayer player, ECameraControllerType cameraTypeAfterRespawn);

        ICameraControllerSwitcher BuildGameCameraSwitcher(GameObject playerView);
        ICameraControllerSwitcher BuildAirplaneCameraSwitcher(IAirplaneController airplaneController);
    }
}
