/*
 * Sets near and far clip planes whenever the camera switcher reports a change to first-person or
 * third-person. The settings come from fixed constants per view type. Initialize subscribes to the
 * switcher's change event and Dispose unsubscribes, so the two should be called as a pair.
 */
using System;
using GameCore.Common.CameraSettings.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;

namespace GameCore.Game.Common.CameraSettings.Controllers
{
    public class BaseCameraSettings : ICameraSettings, IDisposable
    { 
        #region Fields
        
        /// <summary>
        /// The near plane is 0.15 in both views. The far plane is 350 in first-person and 1200 in
        /// third-person.
        /// </summary>
        private const float NearFirstPersonCamera = 0.15f;
        private const float NearThirdPersonCamera = 0.15f;
        private const float FarFirstPersonCamera = 350f;
        private const float FarThirdPersonCamera = 1200f;
        
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        #endregion

        #region Methods

        public BaseCameraSettings(ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _cameraControllerSwitcher = cameraControllerSwitcher;
        }
        
        public void Initialize()
        {
            _cameraControllerSwitcher.OnChangeCamera += OnChangeCamera;
        }

        /// <summary>
        /// Only first-person and third-person are handled. Other camera types, such as Dialogues,
        /// keep their current clip planes.
        /// </summary>
        private void OnChangeCamera(ECameraControllerType cameraControllerType)
        {
            ICameraController cameraController = _cameraControllerSwitcher.Get(cameraControllerType);

            switch (cameraControllerType)
            {
                case ECameraControllerType.FirstPerson:
                    OnFirstPersonCameraSwitch(cameraController);
                    break;
                case ECameraControllerType.ThirdPerson:
                    OnThirdPersonCameraSwitch(cameraController);
                    break;
            }
        }
        
        private void OnFirstPersonCameraSwitch(ICameraController cameraController)
        {
            // If the switcher returns no controller for the type, the null checks skip both calls.
            cameraController?.SetCameraNear(NearFirstPersonCamera);
            cameraController?.SetCameraFar(FarFirstPersonCamera);
        }
        
        private void OnThirdPersonCameraSwitch(ICameraController cameraController)
        {
            cameraController?.SetCameraNear(NearThirdPersonCamera);
            cameraController?.SetCameraFar(FarThirdPersonCamera);
        }

        public void Dispose()
        {
            _cameraControllerSwitcher.OnChangeCamera -= OnChangeCamera;
        }

        #endregion
    }
}
