/*
 * Runs one character's airdrop. InitializeAirdrop starts the view's opening timer and the airdrop
 * animation, the view reports back through ParashuteOpened, and from then on touching the ground
 * tears the parachute down. Controller and view talk only through binder events, so
 * BinderInitialize must have run before InitializeAirdrop. A 2D audio source is held only for a
 * local, non-bot character. It is fetched at start, played on opening, and handed back on landing
 * or when the character is disposed, whichever comes first.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using GameCore.Game.Common.Characters.Avatars.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Survival.Landing.Parachute.Enums;
using GameCore.Game.Survival.Landing.Parachute.Interfaces;
using System;
using General.Pool.Interfaces;
using Engine.Extensions.AudioController.Interfaces;
using UnityEngine;

namespace GameCore.Game.Survival.Landing.Parachute.Controllers
{
    public class ParachuteController : IParachuteController, ILogic<EParachuteControllerLogicUnit>
    {
        private readonly ICharacter _character;
        private readonly IAvatarAnimationController _avatarAnimationController;
        private readonly IAvatarHittingController _avatarHittingController;
        private readonly IPoolWrapper _poolWrapper;
        private readonly IAudioController _audioController;

        private IBinder<EParachuteControllerLogicUnit> _binder;

        private const string ParachuteSoundPath = "Parachute";
        private AudioSource _audioSource;

        public event Action OnAirDrop;

        public ParachuteController(
            ICharacter character, 
            IAvatarAnimationController avatarAnimationController, 
            IAvatarHittingController avatarHittingController,
            IPoolWrapper poolWrapper,
            IAudioController audioController)
        {
            _character = character;
            _avatarAnimationController = avatarAnimationController;
            _avatarHittingController = avatarHittingController;
            _poolWrapper = poolWrapper;
            _audioController = audioController;
            
            // Subscribing here lets the audio source be returned even if the character is disposed
            // before landing. The handler unsubscribes itself.
            _character.OnDispose += OnCharacterDispose;
        }

        public void BinderInitialize(IBinder<EParachuteControllerLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerVector3(EParachuteControllerLogicUnit.SetPositionFromView, SetPositionFromView);
            _binder.AddListenerObject(EParachuteControllerLogicUnit.ParashuteOpened, ParachuteOpened);
        }

        /// <summary>
        /// With the default of 2, the view shows the canopy once its summed frame time reaches 2
        /// seconds, about 120 frames at 60 fps.
        /// </summary>
        public void InitializeAirdrop(float timeToOpenParachute = 2f)
        {
            _binder.InvokeEvent(EParachuteControllerLogicUnit.InitializeTimer, timeToOpenParachute);

            _avatarAnimationController.SetAnimationState(EAnimationType.IsAirdrop, true);

            if(_character.IsLocal && !_character.IsBot)
            {
                _audioSource = _audioController.AudioController2D.GetAudioSource(ParachuteSoundPath, 1f);
                _audioSource?.transform.SetParent(_character.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ParachuteParent.ToString()));
            }
        }

        private void ParachuteOpened(object someObject)
        {
            _avatarAnimationController.SetAnimationState(EAnimationType.IsAirdrop, false);
            // Landing is watched only from this point, so ground contact before the canopy opens
            // does not trigger Destroy.
            _avatarHittingController.OnTouchGround += Destroy;

            if(!_character.IsBot && _character.IsLocal)
            {
                _audioSource?.Play();
            }

            OnAirDrop?.Invoke();
        }

        /// <summary>
        /// Only the local character's model follows positions reported by the view. Other
        /// characters are left unchanged.
        /// </summary>
        private void SetPositionFromView(Vector3 position)
        {
            if(_character.IsLocal)
            {
                _character.Model.SetPosition(position, true);
            }
        }

        private void OnCharacterDispose()
        {
            if(_audioSource != null)
            {
                _audioController?.AudioController2D.ReturnAudioSource(_audioSource);
                // Nulling the field stops Destroy from returning the same source a second time,
                // and the same guard in Destroy protects this path.
                _audioSource = null;
            }
            
            _character.OnDispose -= OnCharacterDispose;
        }
        private void Destroy()
        {
            if(_audioSource != null)
            {
                _audioController?.AudioController2D.ReturnAudioSource(_audioSource);
                _audioSource = null;
            }
            
            // The pool is sent as the event payload so the view can despawn its own GameObject.
            _binder.InvokeEvent(EParachuteControllerLogicUnit.Destroy, _poolWrapper);
            // Unsubscribing stops later ground contacts from running this teardown again.
            _avatarHittingController.OnTouchGround -= Destroy;
            // Clearing the event drops every subscriber, so no listener from this airdrop stays
            // attached.
            OnAirDrop = null;
        }
    }
}
