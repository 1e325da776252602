/*
 * Sits between an avatar's character model and its view, routing input and model changes to the
 * view through a binder keyed by EAvatarLogicUnit, and view reports back into the model.
 * BinderInitialize must run before any method that raises a binder event, including the model's
 * OnChangePosition handler wired in the constructor. Jump requests are queued as callbacks and
 * resolved when the view answers with a Jumped result. Jump and run sounds are fetched lazily from
 * 2D and 3D audio pools the first time they are needed, and handed back in Dispose.
 */
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Characters.Bots.TargetLock.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarController : IAvatarController, ILogic<EAvatarLogicUnit>, IHaveLockTarget, IDisposable
    {
        /// <summary>
        /// Sent as the payload of the TryJump event; the controller never applies it itself.
        /// </summary>
        private const float JumpForce = 4.5f;
        /// <summary>
        /// Compared against sqrMagnitude, so this is a squared speed: a speed of 0.5 gives 0.25,
        /// which starts the run sound.
        /// </summary>
        private const float MinMoveSpeedForRun = 0.2f;

        private const string JumpSoundPath = "Jump";
        private const string RunSoundPath = "Run";

        private readonly bool _isLocal;
        private readonly ICharacterModel _characterModel;
        private readonly List<Action> _onJumpedCallbacks;
        private readonly IAudioController _audioController;
        private AudioSource _audioSourceJump;
        private AudioSource _audioSourceRun;
        /// <summary>
        /// Last run-sound state, so Play and Stop are only called when the wanted state actually
        /// changes.
        /// </summary>
        private bool _audioState;
        /// <summary>
        /// Set once either source came back null; after that InitAudioSource does nothing, and the
        /// getters keep returning whatever was loaded, possibly null.
        /// </summary>
        private bool _audioLoadFail;

        private float _directionCalibration;
        private ILockTarget _lockTarget;
        private bool _walkAudioState = true;

        private IBinder<EAvatarLogicUnit> _binder;

        /// <summary>
        /// Fetching this property triggers InitAudioSource, which loads both sources at once.
        /// </summary>
        private AudioSource AudioSourceJump
        {
            get
            {
                if (_audioSourceJump == null)
                {
                    InitAudioSource();
                }
                return _audioSourceJump;
            }
        }

        private AudioSource AudioSourceRun
        {
            get
            {
                if (_audioSourceRun == null)
                {
                    InitAudioSource();
                }
                return _audioSourceRun;
            }
        }

        public AvatarController(ICharacterModel characterModel, IAudioController audioController, bool isLocal)
        {
            _isLocal = isLocal;
            _onJumpedCallbacks = new List<Action>();
            _characterModel = characterModel;
            _audioController = audioController;
            // Model position changes are pushed to the view as SetPosition; Dispose removes this
            // subscription.
            _characterModel.OnChangePosition += SetPosition;
        }

        public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
        {
            _binder = binder;
            // The view answers TryJump through this event with a bool saying whether the jump
            // happened.
            _binder.AddListenerObject(EAvatarLogicUnit.Jumped, Jumped);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetLookPoint, _characterModel.SetLookPoint);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetPositionFromView, SetPositionFromView);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetRotation, _characterModel.SetRotation);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetVelocity, SetVelocityFromView);
        }

        public void SetMoveUpdateState(bool state)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetMoveUpdateState, state);
        }

        public void Jump(Action onJumped)
        {
            // Every Jump call before the answer adds a callback; one successful answer runs them
            // all.
            _onJumpedCallbacks.Add(onJumped);
            _binder.InvokeEvent(EAvatarLogicUnit.TryJump, JumpForce);
        }

        private void Jumped(object someObject)
        {
            // On false the queued callbacks are dropped without being called.
            if ((bool)someObject)
            {
                foreach (var callback in _onJumpedCallbacks)
                {
                    callback?.Invoke();
                }

                if (_isLocal)
                {
                    AudioSourceJump?.Play();
                }
            }
            _onJumpedCallbacks.Clear();
        }

        public void SetDirectionCalibrationValue(float value)
        {
            _directionCalibration = value;
        }

        public void InputMoveAxis(Vector2 direction)
        {
            float moveSpeed = _characterModel.MoveSpeed * _characterModel.MoveSpeedFactor;
            // The calibration shears x by y before scaling: input (0, 1) with calibration 0.1
            // becomes (-0.1, 1), then both parts are multiplied by MoveSpeed × MoveSpeedFactor.
            _binder.InvokeEvent(EAvatarLogicUnit.SetMoveAxisDirection, new Vector2(direction.x - _directionCalibration * direction.y, direction.y) * moveSpeed);
        }

        private void SetVelocityFromView(Vector3 velocity)
        {
            // The local avatar takes velocity from the view into the model. A remote one only uses
            // the model's MoveDirection to drive the run sound.
            if (_isLocal)
            {
                _characterModel.SetVelocity(velocity);
                if (_walkAudioState)
                {
                    SetAudioRun(velocity.sqrMagnitude > MinMoveSpeedForRun);
                }
            }
            else
            {
                if (_walkAudioState)
                {
                    SetAudioRun(_characterModel.MoveDirection.sqrMagnitude > MinMoveSpeedForRun);
                }
            }
        }

        private void SetAudioRun(bool state)
        {
            if (_audioState == state)
            {
                return;
            }
            _audioState = state;

            if (_audioState)
            {
                AudioSourceRun?.Play();
            }
            else
            {
                AudioSourceRun?.Stop();
            }
        }

        public void InputAimAxis(Vector2 direction)
        {
            // Aim input is ignored while a lock target is set.
            if (_lockTarget == null)
            {
                _binder.InvokeEvent(EAvatarLogicUnit.SetAimDirection, direction);
            }
        }

        public void SetLockTarget(ILockTarget lockTarget)
        {
            _lockTarget = lockTarget;
        }

        private void SetPosition(Vector3 position)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetPosition, position);
        }

        private void SetPositionFromView(Vector3 position)
        {
            // Only the local avatar writes the view's position back into the model. The view
            // position is recorded for every avatar.
            if (_isLocal)
            {
                _characterModel.SetPosition(position, false);
            }

            _characterModel.SetViewPosition(position);
        }

        public void SetRotation(Vector3 rotation)
        {
            _characterModel.SetRotation(rotation);
            _binder.InvokeEvent(EAvatarLogicUnit.SetRotation, rotation);
        }

        public void SetCollisionState(bool collisionState)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetCollisionState, collisionState);
        }

        public void SetVisible(bool state)
        {
            _characterModel.SetVisible(state);
            _binder.InvokeEvent(EAvatarLogicUnit.SetVisible, state);
        }

        public void SetFlashing(float flashingTime)
        {
            _binder.InvokeEvent(EAvatarLogicUnit.SetFlashing, flashingTime);
        }

        public void SetWalkAudioState(bool state)
        {
            _walkAudioState = state;
            // Turning walk audio off stops the run sound at once. Turning it on plays nothing
            // until the next velocity update.
            if(state == false)
            {
                SetAudioRun(state);
            }
        }

        private void InitAudioSource()
        {
            if (_audioLoadFail == false)
            {
                // Jump comes from the 2D pool and run from the 3D pool; the run source is looped
                // and passed to the view, so the binder must already be set.
                _audioSourceJump = _audioController.AudioController2D.GetAudioSource(JumpSoundPath, 1);
                _audioSourceRun = _audioController.AudioController3D.GetAudioSource(RunSoundPath);
                if (_audioSourceRun != null)
                {
                    _audioSourceRun.loop = true;
                    _binder.InvokeEvent(EAvatarLogicUnit.SetAudioSource, _audioSourceRun);
                }
                _audioLoadFail = (_audioSourceJump == null || _audioSourceRun == null);
            }
        }

        public void Dispose()
        {
            // Sources that were never fetched are not returned.
            if (_audioSourceJump != null)
            {
                _audioController?.AudioController2D.ReturnAudioSource(_audioSourceJump);
            }
            if (_audioSourceRun != null)
            {
                _audioController?.AudioController3D.ReturnAudioSource(_audioSourceRun);
            }
            _onJumpedCallbacks.Clear();
            _characterModel.OnChangePosition -= SetPosition;
        }
    }
}
