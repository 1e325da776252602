/*
 * Declares the settings every switchable camera controller accepts: near and far planes, late
 * update state and parent transform.
 */
using UnityEngine;

namespace GameCore.Game.Common.CameraControllerSwitcher.Interfaces
{
    public interface ICameraController
    {
        void SetCameraNear(float cameraNear);
        void SetCameraFar(float cameraFar);
        void SetLateUpdateState(bool state);
        void SetCameraParent(Transform cameraParent);
    }
}
