/*
 * Turns animation requests on the lobby avatar into binder events, so the animation view acts on
 * them without a direct reference. BinderInitialize must run before any other method, because each
 * call sends through the stored binder.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using General.SkinAvatarAnimationController.Enums;
using General.SkinAvatarAnimationController.Interfaces;
using System.Collections.Generic;

namespace GameCore.Lobby.LobbyAvatarAnimationController.Controllers
{
    public class LobbyAvatarAnimationController : ISkinAvatarAnimationController, ILogic<ESkinAvatarAnimationLogicUnit>
    {
        private IBinder<ESkinAvatarAnimationLogicUnit> _binder;

        public void BinderInitialize(IBinder<ESkinAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnWeaponChange()
        {
            _binder.InvokeEvent(ESkinAvatarAnimationLogicUnit.OnWeaponChange, null);
        }

        public void PlayAnimation(EAnimationType animationType)
        {
            _binder.InvokeEvent(ESkinAvatarAnimationLogicUnit.PlayAnimation, animationType);
        }

        public void SetAnimationState(EAnimationType animationType, bool value)
        {
            // The event carries one object, so the animation type and its on/off flag travel as a
            // pair that the view's SetAnimationState unpacks.
            KeyValuePair<EAnimationType, bool> keyValuePair = new KeyValuePair<EAnimationType, bool>(animationType, value);
            _binder.InvokeEvent(ESkinAvatarAnimationLogicUnit.SetAnimationState, keyValuePair);
        }
    }
}
