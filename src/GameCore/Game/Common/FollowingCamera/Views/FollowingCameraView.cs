/*
 * Moves and aims the camera's object from binder events. Position comes as a Vector3 and rotation
 * as a Quaternion or Euler angles. Field of view comes as a float for a Camera on the same object.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.FollowingCamera.Enums;
using UnityEngine;

namespace GameCore.Game.Common.FollowingCamera.Views
{
    public class FollowingCameraView : MonoBehaviour, IView<EFollowingCamera>
    {
        private IBinder<EFollowingCamera> _binder;

        public void BinderInitialize(IBinder<EFollowingCamera> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EFollowingCamera.SetPosition, position => transform.position = position);
            _binder.AddListenerObject(EFollowingCamera.SetRotation, SetRotation);
            _binder.AddListenerObject(EFollowingCamera.SetFieldOfView, SetFieldOfView);
        }

        private void SetRotation(object someObject)
        {
            // Any other type leaves the rotation unchanged.
            if (someObject is Quaternion rotation)
                transform.rotation = rotation;
            else if (someObject is Vector3 eulerAngles)
                transform.rotation = Quaternion.Euler(eulerAngles);
        }

        private void SetFieldOfView(object someObject)
        {
            var camera = GetComponent<Camera>();
            // The value is unboxed as float, so a boxed int such as 60 throws; without a Camera
            // nothing happens.
            if (camera != null)
                camera.fieldOfView = (float)someObject;
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
