/*
 * Turns camera commands into binder events for the avatar camera view and maps field-of-view
 * states to concrete values. Offsets are read back by sending a request event on a key that also
 * has a listener, and the listener stores whatever Vector3 arrives in a field. BinderInitialize
 * must run before any other method, because every method invokes events on the binder.
 */
using System.Collections.Generic;
using Engine.LBV.Interfaces;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarCameraController : IAvatarCameraController
    {
        private IBinder<ECameraLogicUnit> _binder;

        private ILockTarget _lockTarget;

        private Vector3 _cameraOffsets;

        /// <summary>
        /// Field of view in degrees per state: normal 60, aiming 35, sniper 15.
        /// </summary>
        private readonly IDictionary<ECameraFovState, float> _stateFovValue;
        /// <summary>
        /// Second value sent with the field of view: 0 for normal, -0.05 for aiming and sniper.
        /// </summary>
        private readonly IDictionary<ECameraFovState, float> _stateYValues;

        public AvatarCameraController()
        {
            _stateFovValue = new Dictionary<ECameraFovState, float>
            {
                [ECameraFovState.Normal] = 60f,
                [ECameraFovState.Aiming] = 35f,
                [ECameraFovState.Sniper] = 15f,
            };
            _stateYValues = new Dictionary<ECameraFovState, float>
            {
                [ECameraFovState.Normal] = 0f,
                [ECameraFovState.Aiming] = -0.05f,
                [ECameraFovState.Sniper] = -0.05f,
            };
        }

        public void BinderInitialize(IBinder<ECameraLogicUnit> binder)
        {
            _binder = binder;

            // Listens on the same key that GetCameraOffsets invokes; any Vector3 sent on it
            // becomes the stored offsets.
            _binder.AddListenerVector3(ECameraLogicUnit.GetCameraOffsetsFromView, value => { _cameraOffsets = value; });
        }

        public void SetAimDirection(Vector2 direction)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetAimDirection, direction);
        }

        public Vector3 GetCameraOffsets()
        {
            // The field is returned right after the request, so the result is fresh only if a
            // Vector3 reply is delivered during the invoke; otherwise the previously stored value,
            // or zero, comes back.
            _binder.InvokeEvent(ECameraLogicUnit.GetCameraOffsetsFromView);
            return _cameraOffsets;
        }

        public void SetRotation(Vector3 rotation)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetRotation, rotation);
        }
        
        public void SetFovState(ECameraFovState fovState)
        {
            // Both values are packed into one Vector2, for example Aiming sends (35, -0.05); a
            // state missing from either dictionary throws.
            _binder.InvokeEvent(ECameraLogicUnit.SetFovParams, new Vector2(_stateFovValue[fovState], _stateYValues[fovState]));
        }
        
        public void SetCameraParent(Transform cameraParent)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraParent, cameraParent);
        }
        
        public void SetCameraOffsets(Vector3 offsets)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraOffsets, offsets);
        }
        
        public void SetCameraAngleClamp(Vector2 angleClamp)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraAngleClamp, angleClamp);
        }
        
        public void SetCameraNear(float cameraNear)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraNear, cameraNear);
        }
        
        public void SetCameraFar(float cameraFar)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetCameraFar, cameraFar);
        }

        public void SetLockTarget(ILockTarget lockTarget)
        {
            _lockTarget = lockTarget;
        }
        
        /// <summary>
        /// The camera switcher sets this to true on the selected controller and to false on all
        /// others.
        /// </summary>
        public void SetLateUpdateState(bool state)
        {
            _binder.InvokeEvent(ECameraLogicUnit.SetLateUpdateState, state);
        }
        
        public void ShotUp()
        {
            _binder.InvokeEvent(ECameraLogicUnit.ShotUp);
        }
    }
}
