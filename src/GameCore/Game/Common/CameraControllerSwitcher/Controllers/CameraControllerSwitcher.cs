/*
 * Holds one camera controller per camera type and activates the chosen one by enabling late
 * updates on it and disabling them on all others. It then publishes the choice through
 * OnChangeCamera. Controllers must be added before a type is selected. CurrentType is updated
 * before listeners run, so they can read the new type.
 */
using System;
using System.Collections.Generic;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;

namespace GameCore.Game.Common.CameraControllerSwitcher.Controllers
{
    public class CameraControllerSwitcher : ICameraControllerSwitcher
    {
        public event Action<ECameraControllerType> OnChangeCamera;

        /// <summary>
        /// Holds the enum's default value until the first SetCameraController call.
        /// </summary>
        public ECameraControllerType CurrentType { get; private set; }

        private readonly IDictionary<ECameraControllerType, ICameraController> _cameraControllers;

        public CameraControllerSwitcher()
        {
            _cameraControllers = new Dictionary<ECameraControllerType, ICameraController>();
        }

        public void Add(ECameraControllerType controllerType, ICameraController avatarCameraController)
        {
            // Each type holds one controller; a second Add for the same type throws instead of
            // replacing it.
            if (_cameraControllers.ContainsKey(controllerType)) throw new Exception("Error. This AvatarCameraController is already exists");
            
            _cameraControllers.Add(controllerType, avatarCameraController);
        }

        public void SetCameraController(ECameraControllerType cameraControllerType)
        {
            // Only an empty table throws; an unregistered type still passes, disabling every
            // controller and firing the event.
            if (_cameraControllers.Count == 0) throw new Exception("Error. No added AvatarCameraController in _cameraControllers");

            foreach (var controller in _cameraControllers)
            {
                controller.Value.SetLateUpdateState(controller.Key == cameraControllerType);
            }

            CurrentType = cameraControllerType;
            OnChangeCamera?.Invoke(cameraControllerType);
        }

        public ICameraController Get(ECameraControllerType controllerType)
        {
            // Returns null for an unregistered type.
            return _cameraControllers.ContainsKey(controllerType) ? _cameraControllers[controllerType] : null;
        }

        public void Dispose()
        {
            // Drops every event subscriber as well as every controller.
            OnChangeCamera = null;
            _cameraControllers.Clear();
        }
    }
}
