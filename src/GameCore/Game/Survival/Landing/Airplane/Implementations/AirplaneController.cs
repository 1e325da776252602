/*
 * Flies an airplane in a straight line from a start point to a destination at constant speed, and
 * reports when it enters or leaves the stretch of route where jumping is allowed. Initialize
 * resets the flight, places the view, points it along the route, asks for the camera parent and
 * registers with the event mediator. CustomUpdate then advances the position on each call until
 * the end is reached. Dispose stops the flight, drops event subscribers, unregisters and asks the
 * view to destroy the airplane.
 */
using System;
using Engine.Extensions.Unity.UnityEventMediator.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Survival.Landing.Airplane.Enums;
using GameCore.Game.Survival.Landing.Airplane.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Airplane.Implementations
{
    public class AirplaneController : IAirplaneController
    {
        private const float Speed = 40f;
        /// <summary>
        /// The jump area is 15% to 85% of the route. E.g. a 400-unit route at 40 units per second
        /// takes 10 s, and jumping is open from 60 to 340 units, about 1.5 s to 8.5 s.
        /// </summary>
        private const float JumpAreaStart = 0.15f;
        private const float JumpAreaEnd = 0.85f;
        private const float JumpPointDownOffset = 3f;
        private const string JumpPointId = "AirplaneJumpPoint";

        private readonly IUnityEventMediator _unityEventMediator;

        private IBinder<EAirplaneControllerLogicUnit> _binder;
        private Vector3 _startPosition;
        private Vector3 _direction;
        private float _distance;
        private float _travelled;
        private bool _inFlight;
        private bool _inJumpArea;

        public AirplaneController(IUnityEventMediator unityEventMediator)
        {
            _unityEventMediator = unityEventMediator;
        }

        public event Action<bool> OnJumpArea;

        public Vector3 Position { get; private set; }
        public IAirplaneCameraController AirplaneCameraController { get; private set; }
        public Transform CameraTransformParent { get; private set; }

        public void BinderInitialize(IBinder<EAirplaneControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAirplaneControllerLogicUnit.SetCameraParentFromView, SetCameraParentFromView);
        }

        public void Initialize(SpawnPointInfo spawnPoint, SpawnPointInfo destinationPoint)
        {
            _startPosition = spawnPoint.Position;
            var path = destinationPoint.Position - spawnPoint.Position;
            _distance = path.magnitude;
            // A zero-length route falls back to forward, so LookRotation in GetJumpPoint and the
            // forward sent to the view still get a usable direction.
            _direction = _distance > 0f ? path / _distance : Vector3.forward;
            _travelled = 0f;
            _inJumpArea = false;
            _inFlight = true;

            Position = _startPosition;
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetPosition, Position);
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetForward, _direction);
            // CameraTransformParent is filled only when the view raises SetCameraParentFromView;
            // until then it is null.
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.GetCameraParent);

            _unityEventMediator.Register(this);
        }

        public void SetAirplaneCameraController(IAirplaneCameraController airplaneCameraController)
        {
            AirplaneCameraController = airplaneCameraController;
        }

        public SpawnPointInfo GetJumpPoint()
        {
            return new SpawnPointInfo(Position + Vector3.down * JumpPointDownOffset,
                Quaternion.LookRotation(_direction), JumpPointId);
        }

        public void CustomUpdate(float deltaTime)
        {
            if (!_inFlight)
            {
                return;
            }

            // Travel is clamped to the route length, so the plane stops exactly at the
            // destination.
            _travelled = Mathf.Min(_travelled + Speed * deltaTime, _distance);
            Position = _startPosition + _direction * _travelled;
            _binder.InvokeEvent(EAirplaneControllerLogicUnit.SetPosition, Position);

            var progress = _distance > 0f ? _travelled / _distance : 1f;
            var inJumpArea = progress >= JumpAreaStart && progress <= JumpAreaEnd;
            // The event fires only on changes: true on entering, false on leaving. A zero-length
            // route reaches progress 1 on the first update, which is outside the area, so no event
            // fires.
            if (inJumpArea != _inJumpArea)
            {
                _inJumpArea = inJumpArea;
                OnJumpArea?.Invoke(inJumpArea);
            }

            if (progress >= 1f)
            {
                _inFlight = false;
            }
        }

        private void SetCameraParentFromView(object cameraParent)
        {
            // An RcAirplane yields its transform; any other value that is not a Transform leaves
            // the parent null.
            CameraTransformParent = cameraParent is RcAirplane rcAirplane ? rcAirplane.transform : cameraParent as Transform;
        }

        public void Dispose()
        {
            _inFlight = false;
            OnJumpArea = null;
            _unityEventMediator.UnRegister(this);
            _binder?.InvokeEvent(EAirplaneControllerLogicUnit.DestroyAirplane);
        }
    }
}
