/*
 * Sends avatar animation commands to its view through the binder. On each update it smooths the
 * character model's look point and move direction before forwarding them. BinderInitialize must
 * run before any other call or update, because every method invokes events on the binder.
 */
using Engine.Extensions.Unity.Interfaces;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Controllers
{
    public class AvatarAnimationController : IAvatarAnimationController, IUpdatable
    {
        /// <summary>
        /// The lerp factor is deltaTime times 10, so at 60 fps each update covers about a sixth of
        /// the remaining distance to the target.
        /// </summary>
        private const float LerpSpeed = 10;
        
        private readonly ICharacterModel _characterModel;
        private IBinder<EAvatarAnimationLogicUnit> _binder;
        
        private Vector2 _moveDirection;
        private Vector3 _lookPoint;
        
        /// <summary>
        /// When false, the smoothed move direction is frozen and not sent, while the look point
        /// keeps updating.
        /// </summary>
        private bool _updateMoveDirection = true;

        public AvatarAnimationController(ICharacterModel characterModel)
        {
            _characterModel = characterModel;
        }
        
        public void BinderInitialize(IBinder<EAvatarAnimationLogicUnit> binder)
        {
            _binder = binder;
        }

        public void OnWeaponChange()
        {
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.OnWeaponChange);
        }

        public void PlayAnimation(EAnimationType animationType)
        {
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.PlayAnimation, animationType);
        }

        public void SetAnimationState(EAnimationType animationType, bool value)
        {
            // Type and flag travel as one key-value payload because the event carries a single
            // object.
            var data = new System.Collections.Generic.KeyValuePair<EAnimationType, bool>(animationType, value);
            _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetAnimationState, data);
        }
        
        public void SetMoveDirectionUpdateState(bool state)
        {
            _updateMoveDirection = state;
        }

        public void CustomUpdate(float deltaTime)
        {
            // Nothing is smoothed or sent while the character is not alive, so smoothing resumes
            // from the last values.
            if (_characterModel.IsLive)
            {
                _lookPoint = Vector3.Lerp(_lookPoint, _characterModel.LookPoint, deltaTime * LerpSpeed);
                _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetLookPoint, _lookPoint);
                
                if (_updateMoveDirection)
                {
                    _moveDirection = Vector2.Lerp(_moveDirection, _characterModel.MoveDirection, deltaTime * LerpSpeed);
                    _binder.InvokeEvent(EAvatarAnimationLogicUnit.SetMoveDirection, _moveDirection);
                }
            }
        }
    }
}
