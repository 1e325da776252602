/*
 * Drives a bot's physical avatar from commands that arrive through a binder, and reports its
 * motion back each frame. BinderInitialize registers one handler per command unit. Position,
 * rotation and velocity writes go to the transform and the Rigidbody. Move targets and the stop
 * state go to a NavMeshAgent that starts disabled and only acts once it is enabled. Update records
 * the previous position, steps any pending interpolation, then sends velocity, local move
 * direction, position and rotation back through the binder. A Destroy command removes the game
 * object, and OnDestroy then disposes the binder.
 */
using System.Collections.Generic;
using UnityEngine;
using GameCore.Game.Common.Characters.Avatars.Views;
using UnityEngine.AI;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Bots.Avatars.Enums;

namespace GameCore.Game.Common.Characters.Bots.Avatars.Views
{
    public class BotAvatarControllerView : MonoBehaviour, IAvatarControllerView, IView<EBotAvatarControllerLogicUnit>
    {
        /// <summary>
        /// Last destination given to the NavMeshAgent, which TryJump aims at; it stays at zero
        /// until a target arrives while the agent is enabled.
        /// </summary>
        private Vector3 _targetPosition;

        private Collider _collider;
        private Rigidbody _rigidbody;
        private NavMeshAgent _navMeshAgent;

        private SkinnedMeshRenderer[] _renderers;
        private AvatarFlashingAnimation _avatarFlashingAnimation;

        private IBinder<EBotAvatarControllerLogicUnit> _binder;
        /// <summary>
        /// Pending interpolation goal; null means no interpolation is running.
        /// </summary>
        private Vector3? _interpolatePosition;
        /// <summary>
        /// Position at the start of the current Update, used for the fallback velocity.
        /// </summary>
        private Vector3 _prevPosition;
        private float _interpolateSpeed;
        
        public bool AvatarVisible { get; private set; }

        private void Awake()
        {
            transform.localRotation = Quaternion.identity;

            _rigidbody = GetComponent<Rigidbody>();
            _collider = GetComponent<CapsuleCollider>();
            // Passing true includes renderers on inactive children, so hiding covers them too.
            _renderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
            _navMeshAgent = GetComponent<NavMeshAgent>();
            // The agent starts off so it does not take over movement; SetMoveTargetPosition and
            // SetMoveState do nothing until SetNavMeshAgentState turns it on.
            _navMeshAgent.enabled = false;

            // Rotation stays under SetRotation's control instead of following the agent's path.
            _navMeshAgent.updateRotation = false;
            _targetPosition = Vector3.zero;
            _avatarFlashingAnimation = new AvatarFlashingAnimation(this);
        }

        /// <summary>
        /// Handlers cast their object payloads directly, so each unit must carry the matching type
        /// (bool, float, AudioSource or KeyValuePair&lt;Vector3?, float&gt;), and a mismatch throws
        /// InvalidCastException.
        /// </summary>
        public void BinderInitialize(IBinder<EBotAvatarControllerLogicUnit> binder)
        {
            _binder = binder;

            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetVelocity, SetVelocity);
            _binder.AddListenerVector3(EBotAvatarControllerLogicUnit.SetMoveTargetPosition, SetMoveTargetPosition);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetInterpolatePosition, SetInterpolatePosition);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.TryJump, TryJump);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetCollisionState, SetCollisionState);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetMoveState, SetMoveState);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetNavMeshAgentState, SetNavMeshAgentState);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetFlashing, SetFlashing);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.Destroy, DestroyView);
            _binder.AddListenerObject(EBotAvatarControllerLogicUnit.SetAudioSource, SetAudioSource);
        }

        private void SetAudioSource(object someObject)
        {
            var audioSource = (AudioSource)someObject;
            // Parenting the source and zeroing its local position make the sound follow the
            // avatar.
            audioSource.transform.SetParent(transform);
            audioSource.transform.localPosition = Vector3.zero;
        }

        private void SetPosition(Vector3 position)
        {
            // Both are written so the transform and the physics body agree at once instead of
            // waiting for the next physics sync.
            transform.position = position;
            _rigidbody.position = position;
        }

        private void SetRotation(Vector3 rotation)
        {
            transform.rotation = Quaternion.Euler(rotation);
            _rigidbody.rotation = transform.rotation;
        }

        private void SetVelocity(Vector3 velocity)
        {
            _rigidbody.velocity = velocity;
        }

        private void SetMoveTargetPosition(Vector3 position)
        {
            if (_navMeshAgent.enabled)
            {
                // This is skipped while the agent is off, so the jump direction keeps the previous
                // target.
                _targetPosition = position;
                _navMeshAgent.SetDestination(position);
            }
        }

        private void SetInterpolatePosition(object someObject)
        {
            // A null key cancels interpolation, and the value is the speed in units per second.
            var boxedData = (KeyValuePair<Vector3?, float>)someObject;
            _interpolatePosition = boxedData.Key;
            _interpolateSpeed = boxedData.Value;
        }

        private void TryJump(object someObject)
        {
            // This is a ground check: the bot jumps only when something lies within 0.5 units
            // below the pivot.
            if (Physics.Raycast(transform.position, Vector3.down, 0.5f))
            {
                var jumpForce = (float)someObject;

                // Example: a target at (3,0,4) seen from the origin gives (0.6,0,0.8); with up
                // (0,1,0) and a force of 5 the impulse is (3,5,4). If the target equals the
                // position, normalized yields zero and the jump goes straight up.
                Vector3 jumpVector = (_targetPosition - transform.position).normalized;
                // Clearing the velocity first makes the jump independent of the current motion.
                _rigidbody.velocity = Vector3.zero;
                _rigidbody.AddForce((transform.up + jumpVector) * jumpForce, ForceMode.Impulse);
            }
        }

        private void SetMoveState(object someObject)
        {
            if (_navMeshAgent.enabled)
            {
                bool isMove = (bool)someObject;
                _navMeshAgent.isStopped = !isMove;
            }
        }

        private void SetCollisionState(object someObject)
        {
            bool isEnabled = (bool)someObject;
            _collider.enabled = isEnabled;

            // Disabling collision also makes the body kinematic without gravity, so physics stops
            // moving it.
            _rigidbody.useGravity = isEnabled;
            _rigidbody.isKinematic = !isEnabled;
        }

        private void SetNavMeshAgentState(object someObject)
        {
            bool isEnabled = (bool)someObject;
            _navMeshAgent.enabled = isEnabled;
        }

        private void SetVisible(object someObject)
        {
            AvatarVisible = (bool)someObject;
            SetVisibleGameObjectState(AvatarVisible);

            // A hidden avatar also stops any flashing.
            if (!AvatarVisible)
            {
                _avatarFlashingAnimation.Stop();
            }
        }

        private void SetFlashing(object someObject)
        {
            float flashTime = (float)someObject;
            _avatarFlashingAnimation.Play(flashTime);
        }

        public void SetVisibleGameObjectState(bool isShow)
        {
            foreach (var renderer in _renderers) renderer.enabled = isShow;
        }

        private void Update()
        {
            // This is captured before interpolation so that the fallback velocity measures this
            // frame's interpolation step.
            _prevPosition = transform.position;
            InterpolateToPosition();
            RaiseEventsToBinder();
            _avatarFlashingAnimation.Update(Time.deltaTime);
        }

        private void InterpolateToPosition()
        {
            if (_interpolatePosition.HasValue)
            {
                // MoveTowards never overshoots: with a speed of 5 and a deltaTime of 0.02 it moves
                // at most 0.1 per frame. Only the transform moves here, not the Rigidbody.
                transform.position = Vector3.MoveTowards(transform.position, _interpolatePosition.Value, Time.deltaTime * _interpolateSpeed);
                // Once the avatar is within 0.1 units, the goal is dropped.
                if (Vector3.Distance(transform.position, _interpolatePosition.Value) <= 0.1f) _interpolatePosition = null;
            }
        }

        private void RaiseEventsToBinder()
        {
            if (_binder != null)
            {
                // With the agent active, its velocity is used. Otherwise the movement since
                // _prevPosition is divided by deltaTime, so 0.1 units in 0.02 s gives 5 units/s.
                // This covers only the changes made in this Update.
                Vector3 velocity = (_navMeshAgent.isActiveAndEnabled ? _navMeshAgent.velocity : (transform.position - _prevPosition) / Time.deltaTime);
                // This is the local-space velocity: an avatar turned 90° about Y and moving along
                // world +X reports (0,0,speed), that is, forward.
                Vector3 realMoveDirection = transform.InverseTransformDirection(velocity);

                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetVelocityFromView, velocity);
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetMoveDirectionFromView, realMoveDirection);
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetPositionFromView, transform.position);
                _binder.InvokeEvent(EBotAvatarControllerLogicUnit.SetRotationFromView, transform.rotation.eulerAngles);
            }
        }

        private void DestroyView(object someObject)
        {
            Destroy(gameObject);
        }

        public void OnDestroy()
        {
            // BinderInitialize may never have run, in which case there is no binder to dispose.
            if (_binder == null) return;
            _binder.Dispose();
        }
    }
}
