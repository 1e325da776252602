/*
 * Maps binder messages keyed by EWeaponAnimatorLogicUnit onto triggers, a bool and the enabled
 * flag of a serialized Animator. BinderInitialize subscribes all handlers and immediately plays
 * the Draw state. The shot, jump, reload and aiming handlers act only while the animator is active
 * and enabled, so disabling it through SetActive silently drops them. Resetting triggers and
 * rebinding are not guarded.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Views
{
    public class WeaponAnimatorView : MonoBehaviour, IView<EWeaponAnimatorLogicUnit>
    {
        [SerializeField] private Animator _animator;

        private IBinder<EWeaponAnimatorLogicUnit> _binder;
        public Animator WeaponAnimator => _animator;

        public void BinderInitialize(IBinder<EWeaponAnimatorLogicUnit> binder)
        {
            _binder = binder;
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Shot, Shot);
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Jump, Jump);
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Reload, Reload);
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.SetAiming, SetAiming);
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.ResetTriggers, ResetTriggers);
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.Rebind, Rebind);
            _binder.AddListenerObject(EWeaponAnimatorLogicUnit.SetActive, SetActive);
            // Playing Draw right after subscribing starts each newly bound weapon in its draw
            // animation.
            _animator.Play("Draw");
        }

        private void SetAiming(object someObject)
        {
            var isAiming = (bool) someObject;
            if (_animator.isActiveAndEnabled)
                _animator.SetBool("isAiming", isAiming);
        }

        private void Reload(object someObject)
        {
            if (_animator.isActiveAndEnabled)
            {
                // Clearing a pending Shoot trigger first stops a queued shot from firing after the
                // reload starts.
                _animator.ResetTrigger("Shoot");
                _animator.SetTrigger("Reload");
            }
        }

        private void Jump(object someObject)
        {
            if (_animator.isActiveAndEnabled)
                _animator.SetTrigger("Jump");
        }

        private void Shot(object someObject)
        {
            if (_animator.isActiveAndEnabled)
                _animator.SetTrigger("Shoot");
        }

        private void ResetTriggers(object someObject)
        {
            // Clears all three triggers even while the animator is disabled.
            _animator.ResetTrigger("Shoot");
            _animator.ResetTrigger("Jump");
            _animator.ResetTrigger("Reload");
        }

        private void Rebind(object someObject)
        {
            _animator.Rebind();
        }

        private void SetActive(object someObject)
        {
            var value = (bool) someObject;
            // While this is false, the guarded handlers above ignore their messages.
            _animator.enabled = value;
        }

        public void OnDestroy()
        {
            // The binder is released when the view is destroyed.
            _binder?.Dispose();
        }
    }
}
