/*
 * Forwards camera commands to the airplane camera view as binder events, one event per setter, and
 * registers no listeners itself. BinderInitialize must run before any setter is called.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Enums;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Implementations
{
    public class AirplaneCameraController : IAirplaneCameraController
    {
        private IBinder<EAirplaneCameraLogicUnit> _binder;

        public void BinderInitialize(IBinder<EAirplaneCameraLogicUnit> binder)
        {
            _binder = binder;
        }

        public void SetCameraParent(Transform cameraParent)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetCameraParent, cameraParent);
        }

        public void SetAimDirection(Vector2 direction)
        {
            // Aim input is relative: the view adds it to yaw and subtracts it from pitch, whereas
            // SetRotation sets both absolutely.
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetAimDirection, direction);
        }

        public void SetRotation(Vector3 rotation)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetRotation, rotation);
        }

        public void SetLateUpdateState(bool state)
        {
            // The view casts the received object straight to bool here, and to float for near and
            // far, so the values must keep exactly these types.
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetLateUpdateState, state);
        }

        public void SetCameraNear(float cameraNear)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetCameraNear, cameraNear);
        }

        public void SetCameraFar(float cameraFar)
        {
            _binder.InvokeEvent(EAirplaneCameraLogicUnit.SetCameraFar, cameraFar);
        }
    }
}
