/*
 * Drives the main camera for a third-person avatar from values pushed through an IBinder keyed by
 * ECameraLogicUnit. Handlers either store targets (field of view, offsets, angle clamp) or apply
 * settings at once (parent, rotation, clip planes), and SetAimDirection pitches this transform
 * through a TransformRotator. While SetLateUpdateState has enabled it, LateUpdate places this
 * transform around its parent from the current offsets, eases field of view and offsets toward
 * their targets, and pulls it in front of obstacles.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using Unity.Components;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class ThirdPersonCameraView : MonoBehaviour, IView<ECameraLogicUnit>
    {
        private const float MinYAngle = -30;
        private const float MaxYAngle = 15;
        private const float FieldOfViewChangeSpeed = 8;

        /// <summary>
        /// The obstruction ray skips this fraction of the parent-to-camera gap and is 0.85 of the
        /// gap long, so it ends exactly at the camera.
        /// </summary>
        private const float IgnoredRayCameraMagnitude = 0.15f;
        private readonly Vector3 OffsetCollisionCamera  = new Vector3(0.5f, 0.5f);
        
        private int _layerToIgnore;
        private bool _activeLateUpdate;
        
        private float _targetCameraFieldOfView;
        private Vector3 _targetCameraOffsets;
        private Vector3 _currentCameraOffsets;

        private Transform _cameraParent;
        
        private TransformRotator _transformRotator;
        private IBinder<ECameraLogicUnit> _binder;

        private void Awake()
        {
            _transformRotator = new TransformRotator(transform, -Vector3.right, true);
            _targetCameraFieldOfView = Camera.main.fieldOfView;
            // Every layer except Player and Invisible Obstacle, so the obstruction ray passes
            // through those.
            _layerToIgnore = ~((1 << LayerMask.NameToLayer("Player")) | 1 << LayerMask.NameToLayer("Invisible Obstacle"));
        }
       
         public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerVector2(ECameraLogicUnit.SetAimDirection,SetAimDirection);
            _binder.AddListenerVector2(ECameraLogicUnit.SetCameraAngleClamp, SetCameraAngleClamp);
            _binder.AddListenerVector2(ECameraLogicUnit.SetFovParams, SetFovParams);
            _binder.AddListenerVector3(ECameraLogicUnit.SetRotation,SetRotation);
            _binder.AddListenerVector3(ECameraLogicUnit.SetCameraOffsets,SetCameraOffsets);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraParent, SetCameraParent);
            _binder.AddListenerObject(ECameraLogicUnit.GetCameraOffsetsFromView, GetCameraOffsets);
            _binder.AddListenerObject(ECameraLogicUnit.SetLateUpdateState, SetLateUpdateState);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraNear, SetCameraNear);
            _binder.AddListenerObject(ECameraLogicUnit.SetCameraFar, SetCameraFar);
        }

        private void SetCameraParent(object someObject)
        {
            _cameraParent = (Transform) someObject;
            Camera.main.transform.SetParent(_cameraParent);
        }
        
        private void SetFovParams(Vector2 vector)
        {
            // Only x carries the field of view.
            _targetCameraFieldOfView = vector.x;
        }

        private void SetLateUpdateState(object someObject)
        {
            _activeLateUpdate = (bool) someObject;

            // Enabling resets the clamp to -30..15, replacing any range from SetCameraAngleClamp,
            // and re-reads the present angles so rotation continues from them.
            if (_activeLateUpdate)
            {
                _transformRotator.SetClamp(MinYAngle, MaxYAngle);
                _transformRotator.UpdateAngles();
            }
        }

        private void SetCameraOffsets(Vector3 offsets)
        {
            _targetCameraOffsets = offsets;
        }

        private void SetAimDirection(Vector2 direction)
        {
            // Only y is used; the rotator turns this transform about its left axis within the
            // clamp.
            transform.localRotation = _transformRotator.Rotate(direction.y);
        }
        
        private void SetRotation(Vector3 eulerAngles)
        {
            transform.rotation = Quaternion.Euler(eulerAngles);
            _transformRotator.UpdateAngles();
        }

        private void GetCameraOffsets(object someObject)
        {
            // Replies on the same unit that carried the request, with the target offsets rather
            // than the eased current ones.
            _binder.InvokeEvent(ECameraLogicUnit.GetCameraOffsetsFromView, _targetCameraOffsets);
        }
        
        private void SetCameraAngleClamp(Vector2 vector)
        {
            _transformRotator.SetClamp(vector.x, vector.y);
            _transformRotator.UpdateAngles();
        }

        private void SetCameraNear(object someObject)
        {
            // Unboxing needs a boxed float; a boxed double or int throws InvalidCastException.
            var value = (float) someObject;
            Camera.main.nearClipPlane = value;
        }

        private void SetCameraFar(object someObject)
        {
            var value = (float) someObject;
            Camera.main.farClipPlane = value;
        }
        
        private void LateUpdate()
        {
            if (_activeLateUpdate)
            {
                // At 60 fps this factor is about 0.13, so each frame closes roughly 13% of the
                // remaining gap.
                float deltaTime = Time.deltaTime * FieldOfViewChangeSpeed;
                
                transform.localPosition = GetLocalPosition();

                if (Camera.main.fieldOfView != _targetCameraFieldOfView)
                {
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, _targetCameraFieldOfView, deltaTime);
                }
                
                // Offsets ease only while the view is clear; on a hit they hold, and the hit
                // position replaces the one just set.
                if (!CheckCollisionCamera(transform) && _targetCameraOffsets != _currentCameraOffsets)
                {
                    _currentCameraOffsets = Vector3.Lerp(_currentCameraOffsets, _targetCameraOffsets, deltaTime);
                    
                    // Snaps once within 0.001 so the lerp does not creep toward the target
                    // forever.
                    if (_targetCameraOffsets.AlmostEquals(_currentCameraOffsets, 0.001f))
                    {
                        _currentCameraOffsets = _targetCameraOffsets;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the point |offsets.z| away from the origin, turned by local pitch and yaw, then
        /// adds offsets.x and offsets.y. Both angles 0 gives (x, y, -|z|); pitch 30, yaw 0 and |z|
        /// = 4 gives (x, y + 2, -3.46).
        /// </summary>
        private Vector3 GetLocalPosition() 
        {
            // Mathf.Sin and Mathf.Cos take radians, so the degree angles are scaled here.
            var x = 0.017453292f * transform.localEulerAngles.x; 
            var y = 0.017453292f * transform.localEulerAngles.y; 

            var endPos_x = -Mathf.Abs(_currentCameraOffsets.z) * Mathf.Sin(y) * Mathf.Cos(x); 
            var endPos_y = Mathf.Abs(_currentCameraOffsets.z) * Mathf.Sin(x); 
            var endPos_z = -Mathf.Abs(_currentCameraOffsets.z) * (Mathf.Cos(y) * Mathf.Cos(x));

            return new Vector3(endPos_x + _currentCameraOffsets.x, endPos_y + _currentCameraOffsets.y, endPos_z);
        }
        
        /// <summary>
        /// Without a parent there is nothing to cast from. On a hit, the camera moves to the hit
        /// point, then shifts by OffsetCollisionCamera times 1 - hit.distance / ray length: a
        /// 4-unit gap gives a 3.4 ray, and a hit at 1.7 shifts it by (0.25, 0.25, 0).
        /// </summary>
        private bool CheckCollisionCamera(Transform transform)
        {
            if (transform.parent == null)
            {
                return false;
            }

            var targetPosition = transform.parent.position; 
            var direction =  transform.position - targetPosition; 

            var ray = new Ray(targetPosition + direction * IgnoredRayCameraMagnitude, direction);
            var distanceCameraOffsets = direction.magnitude * 0.85f;

            if (Physics.Raycast(ray, out var hit, distanceCameraOffsets, _layerToIgnore))
            {
                transform.position = hit.point; 

                var a = 1f - hit.distance / distanceCameraOffsets;

                var newLocalPosition = transform.localPosition + OffsetCollisionCamera * a; 
                transform.localPosition = newLocalPosition; 
                
                return true;
            }
            
            return false;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
