/*
 * Forwards animator commands to the view through a binder keyed by EWeaponAnimatorLogicUnit. State
 * commands carry a bool, and trigger commands carry null. Every method dereferences _binder, so
 * BinderInitialize must run first. Weapon calls Shot on local shots, Reload when a reload starts
 * and ResetTriggers when it ends.
 */
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.Weapon.Controllers
{
    public class WeaponAnimatorController : IWeaponAnimatorController
    {
        private IBinder<EWeaponAnimatorLogicUnit> _binder;

        #region Public Methods

        public void BinderInitialize(IBinder<EWeaponAnimatorLogicUnit> binder)
        {
            _binder = binder;
        }
        
        public void Shot()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Shot, null);
        }

        public void Jump()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Jump, null);
        }

        public void Reload()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Reload, null);
        }

        public void SetAimingState(bool state)
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.SetAiming, state);
        }

        /// <summary>
        /// Weapon calls this when the magazine reports the reload as done.
        /// </summary>
        public void ResetTriggers()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.ResetTriggers, null);
        }

        public void Rebind()
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.Rebind, null);
        }

        public void SetActive(bool state)
        {
            _binder.InvokeEvent(EWeaponAnimatorLogicUnit.SetActive, state);
        } 
        
        #endregion
    }
}
