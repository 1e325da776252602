/*
 * Drives an avatar's Animator from binder events keyed by EAvatarAnimationLogicUnit. Move
 * direction and look point are stored by listeners and applied each frame: Update smooths the
 * speed parameter, and OnAnimatorIK aims the head and pins the hands to the held weapon's hand
 * points. Animation states and triggers are set by enum name, so Animator parameters must share
 * the enum's names. The hand points are looked up again on every weapon change.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using UnityEngine;
using System.Collections.Generic;
using GameCore.Game.Common.Inventory.Weapons.Components;
using GameCore.Game.Common.Characters.Enums;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarAnimationView : MonoBehaviour, IView<EAvatarAnimationLogicUnit>
    {
        /// <summary>
        /// Parameter names expected in the Animator controller.
        /// </summary>
        private const string DirectionName = "Direction (VelX)";
        private const string VelocityName = "Speed (VelY)";
        /// <summary>
        /// Multiplied by deltaTime, so at 60 fps each frame moves a quarter of the way to the
        /// target speed.
        /// </summary>
        private const float VelocityLerpValue = 15f;
        /// <summary>
        /// Upper-body layer: full weight while ArmedRifle is on, zero on Die.
        /// </summary>
        private const int UpperLayerIndex = 1;
        
        private float _velocityValue;
        private Vector2 _direction;
        private Vector3 _lookPoint;
        private Animator _animator;
        private Transform _leftHandTransform;
        private Transform _rightHandTransform;
        private WeaponHandPoints _weaponHandPoints;
        private AvatarTransformPoints _avatarTransformPoints;

        private IBinder<EAvatarAnimationLogicUnit> _binder;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _avatarTransformPoints = GetComponent<AvatarTransformPoints>();
            _leftHandTransform = _animator.GetBoneTransform(HumanBodyBones.LeftHand);
            _rightHandTransform = _animator.GetBoneTransform(HumanBodyBones.RightHand);
        }

        public void BinderInitialize(IBinder<EAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAvatarAnimationLogicUnit.PlayAnimation, PlayAnimation);
            _binder.AddListenerVector2(EAvatarAnimationLogicUnit.SetMoveDirection, SetMoveDirection);
            _binder.AddListenerVector3(EAvatarAnimationLogicUnit.SetLookPoint, SetLookPoint);
            _binder.AddListenerObject(EAvatarAnimationLogicUnit.SetAnimationState, SetAnimationState);
            _binder.AddListenerObject(EAvatarAnimationLogicUnit.OnWeaponChange, OnWeaponChange);
        }

        private void OnWeaponChange(object someObject)
        {
            // Takes the first-person pivot's hand points if present, else the third-person
            // pivot's, else null, which turns hand IK off.
            _weaponHandPoints = 
                _avatarTransformPoints.GetTransformByKey(ETransformPointKeys.FirstPersonWeaponPivot.ToString()).GetComponentInChildren<WeaponHandPoints>() 
                ?? _avatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString()).GetComponentInChildren<WeaponHandPoints>();
        }

        private void SetLookPoint(Vector3 lookPoint)
        {
            _lookPoint = lookPoint;
        }

        /// <summary>
        /// Unity calls this during the IK pass. The look-at uses full weight with 0.3 body and full
        /// head weight; hands follow the weapon points only while they exist.
        /// </summary>
        private void OnAnimatorIK(int layerIndex)
        {
            _animator.SetLookAtWeight(1, 0.3f, 1, 0f, 0f);
            _animator.SetLookAtPosition(_lookPoint);
            
            if (_weaponHandPoints != null)
            {
                _animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                _animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);
                _animator.SetIKPosition(AvatarIKGoal.LeftHand, _weaponHandPoints.LeftHandPoint.position);
                _animator.SetIKPosition(AvatarIKGoal.RightHand, _weaponHandPoints.RightHandPoint.position);
                _animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                _animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);
                // Each hand is turned along the line from its current bone to its target point.
                _animator.SetIKRotation(AvatarIKGoal.LeftHand, Quaternion.LookRotation(_weaponHandPoints.LeftHandPoint.position - _leftHandTransform.position));
                _animator.SetIKRotation(AvatarIKGoal.RightHand, Quaternion.LookRotation(_weaponHandPoints.RightHandPoint.position - _rightHandTransform.position));
                
            }
        }
        
        private void SetAnimationState(object someObject)
        {
            // Payload is a KeyValuePair whose key's name is used as the Animator bool.
            var data = (KeyValuePair<EAnimationType, bool>)someObject;
            if (data.Key == EAnimationType.ArmedRifle)
            {
                _animator.SetLayerWeight(UpperLayerIndex, data.Value ? 1 : 0);
            }
            _animator.SetBool(data.Key.ToString(), data.Value);
        }
        
        private void PlayAnimation(object someObject)
        {
            var animation = (EAnimationType)someObject;
            if (animation == EAnimationType.Die)
            {
                _animator.SetLayerWeight(UpperLayerIndex, 0);
            }
            // Trigger name is the enum name, so each animation needs a matching Animator trigger.
            _animator.SetTrigger(animation.ToString());
        }

        private void SetMoveDirection(Vector2 direction)
        {
            _direction = direction;
        }

        private void Update()
        {
            // Sideways input drives the speed when forward input is small: (0.8, 0.1) gives 2.4,
            // while (0.8, 0.5) gives 1.5. The sign of x is kept.
            float targetVelocity = Mathf.Abs(_direction.y) < 0.15f
                    ? Mathf.Abs(_direction.x) > Mathf.Abs(_direction.y)
                        ? _direction.x * 3f
                        : _direction.y * 3f
                    : _direction.y * 3f;

            _velocityValue = Mathf.Lerp(_velocityValue, targetVelocity, Time.deltaTime * VelocityLerpValue);
            _animator.SetFloat(DirectionName, _direction.x);
            _animator.SetFloat(VelocityName, _velocityValue);
        }

        public void OnDestroy()
        {
            // The binder is disposed together with this view.
            _binder?.Dispose();
        }
    }
}
