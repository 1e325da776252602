/*
 * Declares a disposable registry of camera controllers keyed by type. Add registers a controller
 * and Get returns it. SetCameraController switches the current type, which CurrentType holds and
 * OnChangeCamera reports.
 */
using System;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;

namespace GameCore.Game.Common.CameraControllerSwitcher.Interfaces
{
    public interface ICameraControllerSwitcher : IDisposable
    {
        ECameraControllerType CurrentType { get; }

        event Action<ECameraControllerType> OnChangeCamera;
        void Add(ECameraControllerType controllerType, ICameraController cameraController);
        void SetCameraController(ECameraControllerType cameraControllerType);
        ICameraController Get(ECameraControllerType controllerType);
    }
}
