/*
 * Connects a bot's character model with its view through a binder keyed by
 * EBotAvatarControllerLogicUnit. Listeners registered in BinderInitialize take position, rotation,
 * velocity and move direction from the view and write them into the model. The public setters work
 * the other way, updating the model where relevant and sending an event to the view.
 * BinderInitialize must run before any other call that uses the binder, including the first access
 * to the run sound. The looping run sound is fetched lazily from the 3D audio controller, handed
 * to the view, and returned to the audio controller on Destroy.
 */
using GameCore.Game.Common.Characters.Bots.Avatars.Enums;
using GameCore.Game.Common.Characters.Bots.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using Engine.LBV.Interfaces;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Bots.Avatars.Controllers
{
    public class BotAvatarController : IBotAvatarController, ILogic<EBotAvatarControllerLogicUnit>
    {
        private const float JumpForce = 5.0f;
        private const float MinMoveSpeedForRun = 0.2f;

        private const string RunSoundPath = "Run";

        /// <summary>
        /// The last requested agent state, stored even when it is not sent to the view.
        /// </summary>
        public bool NavMeshAgentState { get; private set; } = true;

        private readonly ICharacterModel _characterModel;
        private readonly IAudioController _audioController;
        /// <summary>
        /// Decides whether nav mesh agent changes are sent to the view.
        /// </summary>
        private readonly Func<bool> _getIsLocalFunc;

        /// <summary>
        /// Whether the run sound is meant to be playing, used to skip repeated play or stop calls.
        /// </summary>
        private bool _audioRunState;
        /// <summary>
        /// Set after a failed lookup so the audio source is not requested again.
        /// </summary>
        private bool _audioLoadFail;

        private AudioSource _audioSourceRun;

        private IBinder<EBotAvatarControllerLogicUnit> _binder;

        public BotAvatarController(ICharacterModel characterModel, IAudioController audioController, Func<bool> getIsLocalFunc)
        {
            _characterModel = characterModel;
            _audioController = audioController;
            _getIsLocalFunc = getIsLocalFunc;
        }

        /// <summary>
        /// Loads the source on first use, and stays null if loading failed.
        /// </summary>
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

        public void BinderInitialize(IBinder<EBotAvatarControllerLogicUnit> binder)
        {
            _binder = binder;
            // A position from the view updates the model without echoing back to the view, unlike
            // SetPosition.
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetPositionFromView, (position) =>
            {
                _characterModel.SetPosition(position, true);
                _characterModel.SetViewPosition(position);
            });

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetRotationFromView, (rotation) =>
            {
                _characterModel.SetRotation(rotation);
            });

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetVelocityFromView, (velocity) =>
            {
                // For any non-negligible velocity the normalized vector has a squared length of 1,
                // and for a zero vector it is 0. This test therefore reduces to whether the bot is
                // moving at all while alive.
                SetAudioRun(velocity.normalized.sqrMagnitude > MinMoveSpeedForRun && _characterModel.IsLive);
                _characterModel.SetVelocity(velocity);
            });

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetMoveDirectionFromView, (direction) =>
            {
                // Drops the vertical part and scales the flat direction to length 2. Example: (3,
                // 5, 4) becomes (3, 4), which normalizes to (0.6, 0.8) and scales to (1.2, 1.6).
                var normalize = new Vector2(direction.x, direction.z).normalized * 2.0f;
                _characterModel.SetMoveDirection(normalize);
            });
        }

        public void Jump()
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.TryJump, JumpForce);
        }

        public void SetPosition(Vector3 position)
        {
            _characterModel.SetPosition(position, true);
            _characterModel.SetViewPosition(position);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetPosition, position);
        }

        public void SetRotation(Vector3 rotation)
        {
            _characterModel.SetRotation(rotation);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetRotation, rotation);
        }

        public void SetVelocity(Vector3 velocity)
        {
            _characterModel.SetVelocity(velocity);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVelocity, velocity);
        }

        public void SetCollisionState(bool collisionState)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetCollisionState, collisionState);
        }

        public void SetNavMeshAgentState(bool navMeshAgentState)
        {
            NavMeshAgentState = navMeshAgentState;
            // The state is sent to the view only when the function returns true.
            if (_getIsLocalFunc.Invoke())
            { 
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetNavMeshAgentState, navMeshAgentState);
            }
        }

        private void SetAudioRun(bool state)
        {
            if (_audioRunState == state)
            {
                return;
            }
            
            _audioRunState = state;
            
            if (_audioRunState)
            {
                // The null-conditional covers a failed audio load.
                AudioSourceRun?.Play();
            }
            else
            {
                AudioSourceRun?.Stop();
            }
        }

        public void SetVisible(bool visible)
        {
            _characterModel.SetVisible(visible);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVisible, visible);
        }

        public void SetFlashing(float flashingTime)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetFlashing, flashingTime);
        }

        public void SetTargetPosition(Vector3 position)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveTargetPosition, position);
        }

        public void SetIntepolatePosition(Vector3? position, float speed)
        {
            // Position and speed travel as a single payload, and a null position is passed through
            // as is.
            var interpolatePosition = new KeyValuePair<Vector3?, float>(position, speed);
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetInterpolatePosition, interpolatePosition);
        }

        public void SetMoveState(bool state)
        {
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveState, state);
        }

        /// <summary>
        /// Only switches the run sound off, since turning it on happens only through velocity
        /// updates from the view.
        /// </summary>
        public void SetWalkAudioState(bool state)
        {
            if (!state)
            {
                SetAudioRun(false);
            }
        }

        private void InitAudioSource()
        {
            if (!_audioLoadFail)
            {
                _audioSourceRun = _audioController.AudioController3D.GetAudioSource(RunSoundPath);
                if (_audioSourceRun != null)
                {
                    _audioSourceRun.loop = true;
                    // The view receives the source only when the lookup succeeded.
                    _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetAudioSource, _audioSourceRun);
                }

                _audioLoadFail = _audioSourceRun == null;
            }
        }

        public void Destroy()
        {
            // Reads the field rather than the property, so teardown never loads a source.
            if (_audioSourceRun != null)
            {
                _audioController?.AudioController3D.ReturnAudioSource(_audioSourceRun);
            }
            // Sent even when no audio source was acquired.
            _binder.InvokeEvent(EBotAvatarControllerLogicUnit.Destroy, null);
        }
    }
}
