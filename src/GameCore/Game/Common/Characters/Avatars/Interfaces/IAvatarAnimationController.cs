/*
 * Declares an updatable animation controller. It plays an animation by type, sets a bool state per
 * type, reacts to weapon changes and can turn move-direction updating on or off.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;

namespace GameCore.Game.Common.Characters.Avatars.Interfaces
{
    public interface IAvatarAnimationController : ILogic<EAvatarAnimationLogicUnit>, IUpdatable
    {
        void OnWeaponChange();
        void PlayAnimation(EAnimationType animationType);
        void SetAnimationState(EAnimationType animationType, bool value);
        void SetMoveDirectionUpdateState(bool state);
    }
}
