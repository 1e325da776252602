/*
 * Controls the first-person camera rig through ECameraLogicUnit commands sent by the binder. This
 * rig's transform holds the pitch, which a TransformRotator clamps, while the main camera,
 * parented by command, carries eye height and recoil in its local position and rotation. ShotUp
 * plays a short recoil: the camera snaps to a random tilt, then eases back to the rest angles
 * recorded when the first of any overlapping shots began. LateUpdate eases the main camera's field
 * of view toward the target only while late update is active.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using System;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    /// <summary>
    ///     Отвечает за поведение камеры: вращение, поиск родителя.
    /// </summary>
    [RequireComponent(typeof(Transform))]
    public class FirstPersonCameraView : MonoBehaviour, IView<ECameraLogicUnit>
    {
        private const float MinYAngle = -30f;
        private const float MaxYAngle = 15f;
        private const float FieldOfViewChangeSpeed = 8f;

        private bool _activeLateUpdate;
        private float _targetCameraFieldOfView;
        private Quaternion _rotation;
        private Unity.Components.TransformRotator _transformRotator;
        private IBinder<ECameraLogicUnit> _binder;
        private System.Collections.IEnumerator _coroutineShotUp;
        private Vector3 _shotUpStartPosition;

        private float ShotUpDurationShift = 0.04f;
        private float ShotUpDurationRevers = 0.25f;
        private Vector3 _shotUpShiftMin = new Vector3(-1f, -1f, 0);
        private Vector3 _shotUpShiftMax = new Vector3(-4f, 1f, 0f);

        private void Awake()
        {
            // Pitch is rotated about the negative x axis and limited to the MinYAngle and
            // MaxYAngle range.
            _transformRotator = new Unity.Components.TransformRotator(transform, -Vector3.right, true);
            _transformRotator.SetClamp(MinYAngle, MaxYAngle);
            // The target starts at the camera's current value, so LateUpdate changes nothing until
            // SetFovParams sends one.
            _targetCameraFieldOfView = Camera.main.fieldOfView;
        }

        public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector2(ECameraLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector3(ECameraLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerVector2(ECameraLogicUnit.SetFovParams, SetFovParams);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraParent, SetCameraParent);
            _binder.AddListenerObject(ECameraLogicUnit.SetLateUpdateState, SetLateUpdateState);            
            _binder.AddListenerObject(ECameraLogicUnit.ShotUp, ShotUp);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraNear, SetCameraNear);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraFar, SetCameraFar);
        }

        private void ShotUp(object someObject)
        {
            // The x tilt is drawn between -1 and -4 degrees and the y tilt between -1 and 1; z
            // stays 0.
            Vector2 deltaShift = new Vector2
                (
                    UnityEngine.Random.Range(_shotUpShiftMin.x, _shotUpShiftMax.x),
                    UnityEngine.Random.Range(_shotUpShiftMin.y, _shotUpShiftMax.y)
                );

            // A recoil that is still running is stopped, and the new one starts from the current
            // tilt. The rest angles are recorded only when no recoil is running, so rapid shots
            // keep returning to the same rest point instead of drifting.
            if (_coroutineShotUp != null)
            {
                StopCoroutine(_coroutineShotUp);
            }
            else
            {
                _shotUpStartPosition = Camera.main.transform.localRotation.eulerAngles;
            }

            _coroutineShotUp = ShotUpCoroutine(deltaShift, onComplited: () => { _coroutineShotUp = null; });
            StartCoroutine(_coroutineShotUp);
        }

        private System.Collections.IEnumerator ShotUpCoroutine(Vector3 shutUpShift, Action onComplited)
        {           
            var startPosition = _shotUpStartPosition;
            var currentRotation = Camera.main.transform.localRotation.eulerAngles;
            // Rebuilds the current angles as the start plus the signed shortest difference, so
            // interpolation never wraps the long way round; for example, start 359° and current 2°
            // give 362°, not 2°.
            var currentPosition = startPosition + new Vector3(
                Mathf.DeltaAngle(startPosition.x, currentRotation.x),
                Mathf.DeltaAngle(startPosition.y, currentRotation.y),
                Mathf.DeltaAngle(startPosition.z, currentRotation.z));
            var shiftPosition = startPosition + shutUpShift;

            // Yielding a nested iterator runs the shift to completion before the return begins.
            yield return ShotUpShiftCoroutine(currentPosition, shiftPosition, ShotUpDurationShift);
            yield return ShotUpReverseCoroutine(shiftPosition, startPosition, ShotUpDurationRevers);

            onComplited?.Invoke();
        }

        private System.Collections.IEnumerator ShotUpShiftCoroutine(Vector3 from, Vector3 to, float duration)
        {            
            var counterTime = 0f;

            while(counterTime < duration)
            {
                // Time is added before dividing, so the last frame can give a delta above 1;
                // Vector3.Lerp clamps it, so the shift lands on the target.
                float delta = (counterTime += Time.deltaTime) / duration;                
                Camera.main.transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, delta));
                yield return null;
            }
        }

        private System.Collections.IEnumerator ShotUpReverseCoroutine(Vector3 from, Vector3 to, float duration)
        {
            var counterTime = 0f;

            while (counterTime < duration)
            {                
                // The factor falls from 1 toward 0 and is squared, so the return starts fast and
                // settles slowly; halfway through the duration the factor is 0.25, leaving the
                // camera 75% of the way back.
                float delta = 1f - (counterTime += Time.deltaTime) / duration;
                Camera.main.transform.localRotation = Quaternion.Euler(Vector3.Lerp(to, from, delta*delta));

                yield return null;
            }
        }       

        private void SetFovParams(Vector2 vector2)
        {
            // x is the target field of view, reached gradually in LateUpdate; y is the camera's
            // local height, applied at once.
            _targetCameraFieldOfView = vector2.x;
            Camera.main.transform.localPosition = new Vector3(0, vector2.y, 0);
        }

        private void SetLateUpdateState(object someObject)
        {
            _activeLateUpdate = (bool)someObject;

            // Turning late update on snaps the rig back to its parent's origin and reapplies the
            // last stored pitch.
            if (_activeLateUpdate)
            {
                transform.localPosition = Vector3.zero;
                transform.localRotation = _rotation;
            }
        }

        private void SetCameraParent(object someObject)
        {
            var parent = (Transform)someObject;
            Camera.main.transform.SetParent(parent);
        }

        private void SetAimDirection(Vector2 direction)
        {
            _rotation = _transformRotator.Rotate(direction.y);
            transform.localRotation = _rotation;
        }

        private void SetRotation(Vector3 eulerAngles)
        {
            // Only pitch is kept. UpdateAngles lets the rotator re-read this angle, so later aim
            // steps continue from it.
            _rotation = Quaternion.Euler(new Vector3(eulerAngles.x, 0, 0));
            transform.localRotation = _rotation;
            _transformRotator.UpdateAngles();
        }

        private void SetCameraNear(object someObject)
        {
            var near = (float)someObject;
            Camera.main.nearClipPlane = near;
        }
        private void SetCameraFar(object someObject)
        {
            var far = (float)someObject;
            Camera.main.farClipPlane = far;
        }

        private void LateUpdate()
        {
            if (_activeLateUpdate && Camera.main.fieldOfView != _targetCameraFieldOfView)
            {
                // Each frame covers 8 × deltaTime of the remaining gap, about 13% at 60 fps, so
                // the field of view approaches the target exponentially.
                Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, _targetCameraFieldOfView, Time.deltaTime * FieldOfViewChangeSpeed);
            }
        }

        public void OnDestroy() => _binder?.Dispose();
    }
}
