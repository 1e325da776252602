/*
 * Drives a camera through a binder. Follow stores a target and sends a field of view of 60 once.
 * Each CustomUpdate then pushes the target's position and rotation until Stop clears the target.
 * BinderInitialize must run first, because both of those methods use the binder.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.FollowingCamera.Enums;
using GameCore.Game.Common.FollowingCamera.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.FollowingCamera.Controllers
{
    public class FollowingCameraController: IFollowingCamera, ILogic<EFollowingCamera>, IUpdatable
    {
        private const float CameraFieldOfView = 60f;

        private Transform _target;

        private IBinder<EFollowingCamera> _binder;

        public void BinderInitialize(IBinder<EFollowingCamera> binder)
        {
            _binder = binder;
        }

        public void Follow(Transform target)
        {
            _target = target;
            _binder.InvokeEvent(EFollowingCamera.SetFieldOfView, CameraFieldOfView);
        }

        public void Stop()
        {
            _target = null;
        }

        public void CustomUpdate(float deltaTime)
        {
            // Unity's bool check on a Transform is false both for null and for a destroyed object,
            // so a destroyed target also stops the updates.
            if (_target)
            {
                _binder.InvokeEvent(EFollowingCamera.SetPosition, _target.position);
                _binder.InvokeEvent(EFollowingCamera.SetRotation, _target.rotation);
            }
        }
    }
}
