/*
 * Sets the near and far clip distances of the newly active camera controller whenever the camera
 * switcher reports a change. Initialize subscribes to the switcher and Dispose unsubscribes. On
 * each change the controller is looked up from the switcher by the reported type, and a per-type
 * handler applies the matching pair of values.
 */
using GameCore.Common.CameraSettings.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;

namespace GameCore.Game.Common.CameraSettings.Controllers
{
    public class GameCameraSettings : ICameraSettings
    {
        /// <summary>
        /// First person clips from 0.15 to 300 units; third person and the airplane camera both
        /// clip from 2 to 1200.
        /// </summary>
        private const float NearFirstPersonCamera = 0.15f;
        private const float NearThirdPersonCamera = 2f;

        private const float FarFirstPersonCamera = 300f;
        private const float FarThirdPersonCamera = 1200f;

        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;

        public GameCameraSettings(ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _cameraControllerSwitcher = cameraControllerSwitcher;
        }

        public void Initialize()
        {
            _cameraControllerSwitcher.OnChangeCamera += OnChangeCamera;
        }

        private void OnChangeCamera(ECameraControllerType cameraControllerType)
        {
            // Null when the type has no registered controller; the first- and third-person
            // handlers then do nothing.
            var cameraController = _cameraControllerSwitcher.Get(cameraControllerType);

            // Types other than these three are ignored.
            switch (cameraControllerType)
            {
                case ECameraControllerType.FirstPerson:
                    OnFirstPersonCameraSwitch(cameraController);
                    break;
                case ECameraControllerType.ThirdPerson:
                    OnThirdPersonCameraSwitch(cameraController);
                    break;
                case ECameraControllerType.Airplane:
                    OnAirplaneCameraSwitch(cameraController);
                    break;
            }
        }

        private void OnFirstPersonCameraSwitch(ICameraController cameraController)
        {
            cameraController?.SetCameraNear(NearFirstPersonCamera);
            cameraController?.SetCameraFar(FarFirstPersonCamera);
        }

        private void OnThirdPersonCameraSwitch(ICameraController cameraController)
        {
            cameraController?.SetCameraNear(NearThirdPersonCamera);
            cameraController?.SetCameraFar(FarThirdPersonCamera);
        }
        
        /// <summary>
        /// Reuses the third-person clip distances.
        /// </summary>
        private void OnAirplaneCameraSwitch(ICameraController cameraController)
        {
            cameraController.SetCameraNear(NearThirdPersonCamera);
            cameraController.SetCameraFar(FarThirdPersonCamera);
        }

        public void Dispose()
        {
            _cameraControllerSwitcher.OnChangeCamera -= OnChangeCamera;
        }
    }
}
