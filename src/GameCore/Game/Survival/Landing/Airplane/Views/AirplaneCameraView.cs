/*
 * Orbits the camera this component sits on around a parent transform. Binder events set the
 * parent, add aim input, set rotation, toggle following and change clip planes. LateUpdate then
 * places the camera behind the parent at a fixed distance. Following happens only while the
 * late-update state is true and a parent is set.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Enums;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Views
{
    public class AirplaneCameraView : MonoBehaviour, IView<EAirplaneCameraLogicUnit>
    {
        private const float AimSensitivity = 1f;
        private const float CameraDistance = 15f;
        private const float MinPitch = -30f;
        private const float MaxPitch = 60f;

        private IBinder<EAirplaneCameraLogicUnit> _binder;
        private Camera _camera;
        private Transform _cameraParent;
        private float _yaw;
        private float _pitch;
        private bool _lateUpdateState;

        public void BinderInitialize(IBinder<EAirplaneCameraLogicUnit> binder)
        {
            _binder = binder;
            // The Camera is looked up once here; without one, clip-plane events are ignored.
            _camera = GetComponent<Camera>();
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetCameraParent, SetCameraParent);
            _binder.AddListenerVector2(EAirplaneCameraLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector3(EAirplaneCameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetCameraNear, SetCameraNear);
            _binder.AddListenerObject(EAirplaneCameraLogicUnit.SetCameraFar, SetCameraFar);
        }

        private void SetCameraParent(object cameraParent)
        {
            // Any Component, including a Transform, gives its transform; any other value clears
            // the parent and stops following.
            _cameraParent = cameraParent is Component component ? component.transform : null;
        }

        private void SetAimDirection(Vector2 direction)
        {
            _yaw += direction.x * AimSensitivity;
            // Yaw is unbounded while pitch stays within -30 to 60; e.g. pitch 50 with y -20
            // becomes 70 and is clamped to 60.
            _pitch = Mathf.Clamp(_pitch - direction.y * AimSensitivity, MinPitch, MaxPitch);
        }

        private void SetRotation(Vector3 rotation)
        {
            _yaw = rotation.y;
            _pitch = Mathf.Clamp(rotation.x, MinPitch, MaxPitch);
            // Z rotation from the input is ignored, and the rotation is applied at once even when
            // following is off.
            transform.rotation = Quaternion.Euler(_pitch, _yaw, 0f);
        }

        private void SetLateUpdateState(object state)
        {
            _lateUpdateState = (bool) state;
        }

        private void SetCameraNear(object cameraNear)
        {
            if (_camera != null)
            {
                _camera.nearClipPlane = (float) cameraNear;
            }
        }

        private void SetCameraFar(object cameraFar)
        {
            if (_camera != null)
            {
                _camera.farClipPlane = (float) cameraFar;
            }
        }

        private void LateUpdate()
        {
            if (!_lateUpdateState || _cameraParent == null)
            {
                return;
            }

            var rotation = Quaternion.Euler(_pitch, _yaw, 0f);
            transform.rotation = rotation;
            // The camera sits 15 units behind along its own view direction. E.g. pitch 30 and yaw
            // 0 give an offset of about (0, 7.5, -13), above and behind the parent.
            transform.position = _cameraParent.position + rotation * Vector3.back * CameraDistance;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
