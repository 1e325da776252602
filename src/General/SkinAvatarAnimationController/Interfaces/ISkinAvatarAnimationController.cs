/*
 * Skin avatar animation contract that reacts to weapon changes, plays an animation and toggles an
 * animation state; ILogic is keyed by the enum members of the same names.
 */
using Engine.LBV.Interfaces;
using General.SkinAvatarAnimationController.Enums;
using GameCore.Game.Common.Characters.Avatars.Enums;

namespace General.SkinAvatarAnimationController.Interfaces {
    public interface ISkinAvatarAnimationController : ILogic<ESkinAvatarAnimationLogicUnit> {
        void OnWeaponChange();

        void PlayAnimation(EAnimationType animationType);
        void SetAnimationState(EAnimationType animationType, bool value);
    }
}
