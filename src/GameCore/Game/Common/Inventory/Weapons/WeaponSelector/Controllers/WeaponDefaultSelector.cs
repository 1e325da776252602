/*
 * Keeps a character's default weapon placed and shown to match the current camera mode. Initialize
 * must run first: it stores the owner and subscribes to the weapons container's current-weapon
 * change and to the camera switcher's change event. Each of those events re-runs the same
 * placement logic. Select makes the default weapon current, throwing if the container has none,
 * then applies the placement. Dispose removes both subscriptions.
 */
using System;
using GameCore.Game.Common.CameraControllerSwitcher.Enums;
using GameCore.Game.Common.CameraControllerSwitcher.Interfaces;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
    public class WeaponDefaultSelector : IWeaponDefaultSelector, IDisposable
    {
        private readonly ICameraControllerSwitcher _cameraControllerSwitcher;
        private ICharacter _owner;
        private IWeapon _defaultWeapon;

        public WeaponDefaultSelector(ICameraControllerSwitcher cameraControllerSwitcher)
        {
            _cameraControllerSwitcher = cameraControllerSwitcher;
        }

        public void Initialize(ICharacter owner)
        {
            _owner = owner;
            _defaultWeapon = _owner.WeaponsContainer.DefaultWeapon;
            _owner.WeaponsContainer.OnChangeCurrentWeapon += OnChangeCurrentWeapon;
            _cameraControllerSwitcher.OnChangeCamera += OnChangeCameraController;
        }

        public void Select()
        {
            _defaultWeapon = _owner.WeaponsContainer.DefaultWeapon;
            // The exception message includes the owner's nickname to identify which character has
            // no default weapon.
            if (_defaultWeapon == null)
                throw new Exception($"Error. No default weapon for character {_owner.Nickname}");
            _owner.WeaponsContainer.SetCurrentWeapon(_defaultWeapon);
            UpdateDefaultWeaponState();
        }

        private void OnChangeCameraController(ECameraControllerType controllerType)
        {
            UpdateDefaultWeaponState();
        }

        private void OnChangeCurrentWeapon(string weaponKey)
        {
            UpdateDefaultWeaponState();
        }

        private void UpdateDefaultWeaponState()
        {
            // The default weapon is read again from the container on every update and is not
            // null-checked, so the container must hold one whenever an event fires.
            var defaultWeapon = _owner.WeaponsContainer.DefaultWeapon;
            // In first person the default weapon stays visible, and its hands and animator follow
            // Selected. For example, when it is not selected it remains visible with its hands
            // hidden, its animator disabled and its parent unchanged.
            if (_cameraControllerSwitcher.CurrentType == ECameraControllerType.FirstPerson)
            {
                // The weapon is reparented to the pivot only while it is selected.
                if (defaultWeapon.Selected)
                    defaultWeapon.SetParent(defaultWeapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.FirstPersonWeaponPivot.ToString()));
                defaultWeapon.SetVisible(true);
                defaultWeapon.SetVisibleHands(defaultWeapon.Selected);
                defaultWeapon.WeaponAnimatorController.SetActive(defaultWeapon.Selected);
            }
            else
            {
                // In third person the hands are always hidden, and the animator runs only while
                // the weapon is selected.
                if (defaultWeapon.Selected)
                    defaultWeapon.SetParent(defaultWeapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString()));
                defaultWeapon.WeaponAnimatorController.SetActive(defaultWeapon.Selected);
                defaultWeapon.SetVisible(true);
                defaultWeapon.SetVisibleHands(false);
            }
        }

        public void Dispose()
        {
            // Because _owner is dereferenced here, calling Dispose before Initialize throws.
            _owner.WeaponsContainer.OnChangeCurrentWeapon -= OnChangeCurrentWeapon;
            _cameraControllerSwitcher.OnChangeCamera -= OnChangeCameraController;
        }
    }
}
