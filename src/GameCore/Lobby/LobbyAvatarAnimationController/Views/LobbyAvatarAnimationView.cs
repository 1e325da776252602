/*
 * Drives a lobby avatar's Animator from binder events and pins its hands to the held weapon
 * through IK. Awake caches the Animator, the transform points and the two hand bones. When a
 * weapon-change event arrives, OnWeaponChange searches the weapon pivots for hand points.
 * OnAnimatorIK then pulls both hands to those points every IK pass. The state and trigger handlers
 * set Animator parameters named exactly after the EAnimationType members. They also switch the
 * upper layer on or off for the rifle and death cases.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Views;
using General.SkinAvatarAnimationController.Enums;
using System.Collections.Generic;
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarAnimationController.Views
{
    public class LobbyAvatarAnimationView : MonoBehaviour, IView<ESkinAvatarAnimationLogicUnit>
    {
        /// <summary>
        /// Animator layer that carries the armed upper-body pose. Its weight is toggled between 0
        /// and 1 rather than blended.
        /// </summary>
        private const int UpperLayerIndex = 1;

        private Animator _animator;
        private AvatarTransformPoints _avatarTransformPoints;
        private Game.Common.Inventory.Weapons.Components.WeaponHandPoints _weaponHandPoints;
        private Transform _leftHandTransform;
        private Transform _rightHandTransform;

        private IBinder<ESkinAvatarAnimationLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESkinAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESkinAvatarAnimationLogicUnit.OnWeaponChange, OnWeaponChange);
            _binder.AddListenerObject(ESkinAvatarAnimationLogicUnit.PlayAnimation, PlayAnimation);
            _binder.AddListenerObject(ESkinAvatarAnimationLogicUnit.SetAnimationState, SetAnimationState);
        }

        /// <summary>
        /// When this view is added to an inactive model, Awake runs only once the object is
        /// activated. SelectModel activates the model before it raises the weapon change, so these
        /// fields are set by then. An Animator and AvatarTransformPoints must be on the same
        /// object.
        /// </summary>
        private void Awake()
        {
            _animator = GetComponent<Animator>();
            _avatarTransformPoints = GetComponent<AvatarTransformPoints>();
            _leftHandTransform = _animator.GetBoneTransform(HumanBodyBones.LeftHand);
            _rightHandTransform = _animator.GetBoneTransform(HumanBodyBones.RightHand);
        }

        /// <summary>
        /// The first-person pivot is searched first and the third-person pivot only if nothing is
        /// found. Lobby weapons are parented under the third-person pivot, so for them the fallback
        /// usually supplies the points.
        /// </summary>
        private void OnWeaponChange(object someObject)
        {
            _weaponHandPoints = _avatarTransformPoints.GetTransformByKey(Game.Common.Characters.Enums.ETransformPointKeys.FirstPersonWeaponPivot.ToString())
                .GetComponentInChildren<Game.Common.Inventory.Weapons.Components.WeaponHandPoints>();

            if (_weaponHandPoints == null)
            {
                _weaponHandPoints = _avatarTransformPoints.GetTransformByKey(Game.Common.Characters.Enums.ETransformPointKeys.ThirdPersonWeaponPivot.ToString())
                    .GetComponentInChildren<Game.Common.Inventory.Weapons.Components.WeaponHandPoints>();
            }
        }

        /// <summary>
        /// With no hand points found, the hands are left to the animation alone. Otherwise both
        /// hands get full weight in position and rotation. Each hand's rotation faces along the
        /// vector from its current bone toward its target point.
        /// </summary>
        private void OnAnimatorIK(int layerIndex)
        {
            if (_weaponHandPoints != null)
            {
                _animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1);
                _animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 1);

                _animator.SetIKPosition(AvatarIKGoal.LeftHand, _weaponHandPoints.LeftHandPoint.position);
                _animator.SetIKPosition(AvatarIKGoal.RightHand, _weaponHandPoints.RightHandPoint.position);

                _animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 1);
                _animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 1);

                _animator.SetIKRotation(AvatarIKGoal.LeftHand, Quaternion.LookRotation(_weaponHandPoints.LeftHandPoint.position - _leftHandTransform.position));
                _animator.SetIKRotation(AvatarIKGoal.RightHand, Quaternion.LookRotation(_weaponHandPoints.RightHandPoint.position - _rightHandTransform.position));
            }
        }

        private void SetAnimationState(object someObject)
        {
            KeyValuePair<EAnimationType, bool> animationData = (KeyValuePair<EAnimationType, bool>)someObject;

            // Arming the rifle turns the upper layer fully on (true gives 1) and disarming turns
            // it off (false gives 0). The bool is set for every type either way.
            if (animationData.Key == EAnimationType.ArmedRifle)
            {
                _animator.SetLayerWeight(UpperLayerIndex, animationData.Value ? 1 : 0);
            }

            _animator.SetBool(animationData.Key.ToString(), animationData.Value);
        }

        private void PlayAnimation(object someObject)
        {
            EAnimationType animationType = (EAnimationType)someObject;

            // Dying clears the upper layer so the armed pose does not override the death
            // animation.
            if (animationType == EAnimationType.Die)
            {
                _animator.SetLayerWeight(UpperLayerIndex, 0f);
            }

            _animator.SetTrigger(animationType.ToString());
        }

        public void OnDestroy()
        {
            _binder?.Dispose();
        }
    }
}
