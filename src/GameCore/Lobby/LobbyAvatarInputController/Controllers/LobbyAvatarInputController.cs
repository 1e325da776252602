/*
 * Handles input for the selected lobby avatar. Jump and shot events arrive from a view and are
 * applied to the avatar and its weapon. SelectModel must call SetCurrentSkinModelData before the
 * first jump, because JumpFromView uses the stored model data. That call also caches the weapon's
 * Animator and flash holder. It then passes the model object and weapon cooldown on to the view.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Inventory.Weapons.Components;
using General.SkinAvatarController.Data;
using General.SkinAvatarInputController.Enums;
using General.SkinAvatarInputController.Interfaces;
using UnityEngine;

namespace GameCore.Lobby.LobbyAvatarInputController.Controllers
{
    public class LobbyAvatarInputController : ISkinAvatarInputController, ILogic<ESkinAvatarInputLogicUnit>
    {
        private const string ShotAnimationName = "Fire";

        private SkinModelData _currentSkinModelData;
        private Animator _currentWeaponAnimator;
        private ShotFlashHolder _currentWeaponShotFlashHolder;

        private IBinder<ESkinAvatarInputLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESkinAvatarInputLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(ESkinAvatarInputLogicUnit.JumpFromView, JumpFromView);
            _binder.AddListenerObject(ESkinAvatarInputLogicUnit.ShotFromView, ShotFromView);
        }

        public void SetCurrentSkinModelData(SkinModelData skinModelData)
        {
            _currentSkinModelData = skinModelData;
            // WeaponObject must already be set, which SelectModel does before calling here. The
            // Animator and flash holder may be absent, and the shot handler checks each for null.
            _currentWeaponAnimator = skinModelData.WeaponObject.GetComponentInChildren<Animator>();
            _currentWeaponShotFlashHolder = skinModelData.WeaponObject.GetComponentInChildren<ShotFlashHolder>();
            _binder.InvokeEvent(ESkinAvatarInputLogicUnit.SetCurrentSkinModel, skinModelData.ModelObject);
            _binder.InvokeEvent(ESkinAvatarInputLogicUnit.SetCurrentSkinWeaponCooldown, skinModelData.WeaponCooldown);
        }

        private void JumpFromView(object someObject)
        {
            _currentSkinModelData.AnimationController.PlayAnimation(EAnimationType.Jump);
        }

        private void ShotFromView(object someObject)
        {
            if (_currentWeaponAnimator != null)
            {
                // Plays the weapon's state named Fire directly, so that state must exist in the
                // weapon's Animator.
                _currentWeaponAnimator.Play(ShotAnimationName);
            }

            if (_currentWeaponShotFlashHolder == null)
            {
                return;
            }

            _currentWeaponShotFlashHolder.ShotFlashStart();
        }
    }
}
