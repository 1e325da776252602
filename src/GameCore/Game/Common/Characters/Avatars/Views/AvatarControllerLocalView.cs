/*
 * Drives the locally controlled avatar's physics body from binder commands and reports its state
 * back through the same binder. BinderInitialize wires each EAvatarLogicUnit command to a handler
 * that stores move input, turns or teleports the rigidbody, toggles collision, visibility or
 * flashing, or attempts a jump. Until it runs, Update skips all reporting. Each frame Update sends
 * the rigidbody position, the transform rotation and the point the main camera is centred on.
 * FixedUpdate moves the body by the stored axis input and reports that displacement as velocity,
 * and SetMoveUpdateState switches this movement on or off.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Avatars.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Characters.Avatars.Views
{
    /// <summary>
    ///     Отвечает за визуал игрока: движение, вращения. 
    /// </summary>
    public class AvatarControllerLocalView : MonoBehaviour, IAvatarControllerView, IView<EAvatarLogicUnit>
    {
        /// <summary>
        /// The ground ray starts 0.5 above the pivot and is 0.55 long, so it ends 0.05 below the
        /// pivot; TryJump counts as grounded only when a collider lies within that span.
        /// </summary>
        private const float GroundRaycastPointYOffset = 0.5f;
        private const float GroundRaycastLength = 0.55f;

        private Collider _collider;
        private Vector2 _moveAxisDirection;
        private Rigidbody _rigidbody;
        private SkinnedMeshRenderer[] _allMeshRenderers;
        private AvatarFlashingAnimation _avatarFlashingAnimation;
        private IBinder<EAvatarLogicUnit> _binder;

        /// <summary>
        /// Starts true, so FixedUpdate moves the body from the first physics step until
        /// SetMoveUpdateState sends false.
        /// </summary>
        private bool _fixedUpdateState = true;

        public bool AvatarVisible { get; private set; }

        private void Awake()
        {
            transform.localRotation = Quaternion.identity;
            _rigidbody = GetComponent<Rigidbody>();
            _collider = GetComponent<CapsuleCollider>();
            // Inactive children are included, so renderers on disabled objects are switched as
            // well by SetVisibleGameObjectState.
            _allMeshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>(true);
            _avatarFlashingAnimation = new AvatarFlashingAnimation(this);
        }

        public void BinderInitialize(IBinder<EAvatarLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EAvatarLogicUnit.SetCollisionState, SetCollisionState);
            _binder.AddListenerObject(EAvatarLogicUnit.SetMoveUpdateState, SetMoveUpdateState);
            _binder.AddListenerObject(EAvatarLogicUnit.SetVisible, SetVisible);
            _binder.AddListenerObject(EAvatarLogicUnit.SetFlashing, SetFlashing);
            _binder.AddListenerObject(EAvatarLogicUnit.TryJump, TryJump);

            _binder.AddListenerVector2(EAvatarLogicUnit.SetAimDirection, SetAimDirection);
            _binder.AddListenerVector2(EAvatarLogicUnit.SetMoveAxisDirection, SetMoveAxisDirection);

            _binder.AddListenerVector3(EAvatarLogicUnit.LookAtPosition, LookAtPosition);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetPosition, SetPosition);
            _binder.AddListenerVector3(EAvatarLogicUnit.SetRotation, SetRotation);
            _binder.AddListenerObject(EAvatarLogicUnit.SetAudioSource, SetAudioSource);
        }

        /// <summary>
        /// The payload must be an AudioSource, or the cast throws; it is reparented under the
        /// avatar and centred so its sound follows the avatar.
        /// </summary>
        private void SetAudioSource(object someObject)
        {
            var audioSource = (AudioSource)someObject;
            audioSource.transform.SetParent(transform);
            audioSource.transform.localPosition = Vector3.zero;
        }

        private void SetMoveUpdateState(object someObject) => _fixedUpdateState = (bool)someObject;

        private void SetVisible(object someObject)
        {
            AvatarVisible = (bool)someObject;
            SetVisibleGameObjectState(AvatarVisible);

            // Hiding also stops the flashing animation; showing leaves the animation as it is.
            if(AvatarVisible == false)
            {
                _avatarFlashingAnimation.Stop();
            }
        }

        private void SetFlashing(object someObject)
        {
            var duration = (float)someObject;
            _avatarFlashingAnimation.Play(duration);
        }

        public void SetVisibleGameObjectState(bool isShow)
        {
            foreach (var meshRenderer in _allMeshRenderers)
            {
                meshRenderer.enabled = isShow;
            }
        }

        /// <summary>
        /// Collider and gravity are switched together, so with collision off the body is not pulled
        /// down through the floor it can no longer touch.
        /// </summary>
        private void SetCollisionState(object someObject)
        {
            var state = (bool)someObject;
            _collider.enabled = state;
            _rigidbody.useGravity = state;
        }

        /// <summary>
        /// The payload is the jump impulse as a float. The impulse is applied along the avatar's up
        /// only when the ground ray hits, but Jumped is sent either way with the grounded flag, so
        /// listeners learn whether the jump happened.
        /// </summary>
        private void TryJump(object someObject)
        {
            var origin = transform.position + GroundRaycastPointYOffset * Vector3.up;
            var groundCollided = Physics.Raycast(origin, -Vector3.up, GroundRaycastLength);

            if (groundCollided)
            {
                _rigidbody.AddForce(transform.up * (float)someObject, ForceMode.Impulse);                
            }

            _binder.InvokeEvent(EAvatarLogicUnit.Jumped, groundCollided);
        }

        /// <summary>
        /// Writes both the transform and the rigidbody, so the two agree at once on the new
        /// position.
        /// </summary>
        private void SetPosition(Vector3 position)
        {
            transform.position = position;
            _rigidbody.position = position;
        }

        private void SetMoveAxisDirection(Vector2 direction) => _moveAxisDirection = direction;

        /// <summary>
        /// Only x is used, as a yaw step in degrees about the body's own up axis; for example, x =
        /// 5 turns the avatar 5° to the right on each call.
        /// </summary>
        private void SetAimDirection(Vector2 direction)
        {
            var rotation = Quaternion.AngleAxis(direction.x, Vector3.up);
            _rigidbody.MoveRotation(_rigidbody.rotation * rotation);
        }

        private void SetRotation(Vector3 eulerAngles)
        {
            // Keeps only the yaw; pitch and roll are zeroed so the avatar stays upright.
            transform.rotation = Quaternion.Euler(new Vector3(0, eulerAngles.y, 0));
        }

        private void LookAtPosition(Vector3 position)
        {
            var deltaRotation = Quaternion.LookRotation(position - transform.position);
            // Keeps only the yaw of the look rotation, so a target above or below the avatar turns
            // it without tilting it.
            transform.rotation = Quaternion.Euler(0, deltaRotation.eulerAngles.y, 0);
        }

        private void Update()
        {
            if (_binder != null)
            {                
                // The rigidbody position is reported, because the physics body is what FixedUpdate
                // moves.
                _binder.InvokeEvent(EAvatarLogicUnit.SetPositionFromView, _rigidbody.position);
                _binder.InvokeEvent(EAvatarLogicUnit.SetRotation, transform.rotation.eulerAngles);

                // Viewport (0.5, 0.5, 100) is the screen centre, 100 units in front of the main
                // camera.
                Vector3 lookPoint = Camera.main.ViewportToWorldPoint(new Vector3(0.5f,0.5f,100f));
                _binder.InvokeEvent(EAvatarLogicUnit.SetLookPoint, lookPoint);
            }
                        
            // The flashing animation advances even before a binder is set.
            _avatarFlashingAnimation.Update(Time.deltaTime);
        }

        private void FixedUpdate()
        {
            if (_fixedUpdateState)
            {
                // Axis x moves along the avatar's right and y along its forward, in units per
                // second; for example, input (0, 3) at a 0.02 s fixed step moves 0.06 forward per
                // step.
                var deltaPosition = transform.right * _moveAxisDirection.x + transform.forward * _moveAxisDirection.y;
                var position = _rigidbody.position + deltaPosition * Time.deltaTime;

                _rigidbody.MovePosition(position);
                
                // The reported velocity is the input displacement per second, not the rigidbody's
                // physical velocity, so jumps and falls are not part of it.
                _binder.InvokeEvent(EAvatarLogicUnit.SetVelocity, deltaPosition);
            }
        }

        /// <summary>
        /// Null-conditional, so destroying the view before BinderInitialize is harmless.
        /// </summary>
        public void OnDestroy() => _binder?.Dispose();
    }
}
