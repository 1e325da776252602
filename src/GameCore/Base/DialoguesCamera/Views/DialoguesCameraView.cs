/*
 * Eases the main camera's position, rotation and field of view toward a target in each LateUpdate,
 * following binder commands. FlightAnimate starts a flight with two timers: one counts down to the
 * OnAnimateComplited event, the other ends the movement. Break or that second timer stops movement
 * by clearing the camera reference that LateUpdate checks. Target, speed and field of view must be
 * set before a flight starts.
 */
using Engine.LBV.Interfaces;
using GameCore.Base.DialoguesCamera.Enums;
using UnityEngine;

namespace GameCore.Base.DialoguesCamera.Views
{
    public class DialoguesCameraView : MonoBehaviour, IView<EDialoguesCameraLogcUnit>
    {
        /// <summary>
        /// Divided by the speed to give the minimum movement time: at speed 3 the camera keeps
        /// moving for at least 5/3 ≈ 1.67 s.
        /// </summary>
        private const float EpsilonLerpTime = 5f;
        
        private float _targetCameraFieldOfView;
        private float _animateSpeed = 1f;
        private float _animateTimer = -1f;
        private float _timerTransformLerp;

        private Transform _cameraTransform;
        private Transform _targetTransform;
        private IBinder<EDialoguesCameraLogcUnit> _binder;

        public void BinderInitialize(IBinder<EDialoguesCameraLogcUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EDialoguesCameraLogcUnit.FlightAnimate, FlightAnimate);
            _binder.AddListenerObject(EDialoguesCameraLogcUnit.Break, Break);
            _binder.AddListenerObject(EDialoguesCameraLogcUnit.SetTargetTransform, someObject =>
            {
                _targetTransform = someObject as Transform;
            });

            _binder.AddListenerObject(EDialoguesCameraLogcUnit.SetFlightingSpeed, someObject =>
            {
                _animateSpeed = (float) someObject;
            });

            _binder.AddListenerObject(EDialoguesCameraLogcUnit.SetFieldOfView, someObject =>
            {
                _targetCameraFieldOfView = (float) someObject;
            });
        }

        private void FlightAnimate(object someObject)
        {
            _cameraTransform = Camera.main.transform;
            // A non-float argument keeps the previous completion timer.
            if(someObject is float)
                _animateTimer = (float) someObject;

            // With speed 3 and a 1 s timer, movement lasts max(1.67, 1) = 1.67 s, so easing goes
            // on after the completion event.
            _timerTransformLerp = Mathf.Max(EpsilonLerpTime / _animateSpeed, _animateTimer);
        }

        private void Break(object someObject)
        {
            _cameraTransform = null;
        }

        private void LateUpdate()
        {
            if (_cameraTransform)
            {
                UpdateCustom(Time.deltaTime);
            }
        }

        private void UpdateCustom(float deltaTime)
        {
            // Each frame covers this fraction of the remaining gap, so the approach slows near the
            // target: at 60 fps and speed 3 that is about 5 percent per frame.
            float moveDelta = deltaTime * _animateSpeed;

            _cameraTransform.position = Vector3.Lerp(_cameraTransform.position, _targetTransform.position, moveDelta);
            _cameraTransform.rotation = Quaternion.Lerp(_cameraTransform.rotation, _targetTransform.rotation, moveDelta);

            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, _targetCameraFieldOfView, moveDelta);

            // A timer at or below zero means no pending event; counting down past zero raises the
            // event once.
            if (_animateTimer > 0)
            {
                if ((_animateTimer -= deltaTime) <= 0)
                {
                    _binder.InvokeEvent(EDialoguesCameraLogcUnit.OnAnimateComplited);
                }
            }
            
            if ((_timerTransformLerp -= deltaTime) < 0)
            {
                _cameraTransform = null;
            }
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
