/*
 * Shows an avatar driven from elsewhere: instead of reading input, it receives positions through
 * the binder and eases its rigidbody toward the latest one on each physics step. Jumps of 5 units
 * or more also move the transform at once. Each FixedUpdate reports the eased position and the
 * rigidbody's own velocity back through the binder. Visibility, flashing, collision and audio
 * parenting work as on the local view, except that visibility switches a single child object on
 * and off.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    public class AvatarControllerRemoteView : MonoBehaviour, IAvatarControllerView, IView<EAvatarLogicUnit>
    {
        private Vector3 _position;
        private Collider _collider;
        private Rigidbody _rigidbody;
        private GameObject _visibleGameObject;
        private AvatarFlashingAnimation _avatarFlashingAnimation;
        private IBinder<EAvatarLogicUnit> _binder;

        public bool AvatarVisible { get; private set; }

        private void Awake()
        {
            transform.localRotation = Quaternion.identity;
            _rigidbody = GetComponent<Rigidbody>();
            _collider = GetComponent<CapsuleCollider>();
            // Only the first SkinnedMeshRenderer found, inactive ones included, is used; its
            // GameObject is the one SetVisibleGameObjectState turns on and off.
            _visibleGameObject = GetComponentInChildren<SkinnedMeshRenderer>(true).gameObject;
            _avatarFlashingAnimation = new AvatarFlashingAnimation(this);
        }

        public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAvatarLogicUnit.SetCollisionState, SetCollisionState);
            _binder.AddListenerObject(EAvatarLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EAvatarLogicUnit.SetFlashing, SetFlashing);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerObject(EAvatarLogicUnit.SetAudioSource, SetAudioSource);
        }

        private void SetAudioSource(object someObject)
        {
            var audioSource = (AudioSource)someObject;
            audioSource.transform.SetParent(transform);
            audioSource.transform.localPosition = Vector3.zero;
        }

        private void SetPosition(Vector3 position)
        {
            // A jump of 5 units or more, such as a respawn, also snaps the transform; _position is
            // kept as the target that FixedUpdate eases toward.
            if (Vector3.Distance(position, _position) >= 5f)
            {
                transform.position = position;
            }

            _position = position;
            _rigidbody.position = position;
        }

        private void SetVisible(object someObject)
        {
            AvatarVisible = (bool)someObject;
            SetVisibleGameObjectState(AvatarVisible);

            if (AvatarVisible == false)
            {
                _avatarFlashingAnimation.Stop();
            }
        }

        private void SetFlashing(object someObject)
        {
            var duration = (float)someObject;
            _avatarFlashingAnimation.Play(duration);
        }

        private void SetCollisionState(object someObject)
        {
            var state = (bool)someObject;
            _collider.enabled = state;
            _rigidbody.useGravity = state;
        }

        /// <summary>
        /// Deactivates the whole child object, not just its renderers.
        /// </summary>
        public void SetVisibleGameObjectState(bool isShow) => _visibleGameObject.SetActive(isShow);

        private void Update() => _avatarFlashingAnimation.Update(Time.deltaTime);

        private void FixedUpdate()
        {
            // Each step covers 10 × fixedDeltaTime of the remaining gap, for example 20% at a 0.02
            // s step, so the body closes in on the target exponentially.
            _rigidbody.position = Vector3.Lerp(_rigidbody.position, _position, Time.fixedDeltaTime * 10);            

            _binder?.InvokeEvent(EAvatarLogicUnit.SetPositionFromView, _rigidbody.position);
            // Unlike the local view, the velocity reported here is the rigidbody's own.
            _binder?.InvokeEvent(EAvatarLogicUnit.SetVelocity, _rigidbody.velocity);
        }

        public void OnDestroy() => _binder?.Dispose();
    }
}
