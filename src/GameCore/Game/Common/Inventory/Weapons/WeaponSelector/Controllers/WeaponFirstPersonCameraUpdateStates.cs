/*
 * Applies the first-person layout to a set of weapons, using viewport shot values fixed at
 * construction. The selected weapon is shown with hands at the first-person pivot, its animator is
 * enabled and it receives the viewport values. Every other weapon is moved to the third-person
 * back point, its animator is rebound and disabled, and it is hidden along with its hands.
 */
using System.Collections.Generic;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
    public class WeaponFirstPersonCameraUpdateStates
    {
        /// <summary>
        /// The same viewport values are handed to every selected weapon on each update.
        /// </summary>
        private Vector2 _viewportValues;

        public WeaponFirstPersonCameraUpdateStates(Vector2 viewportValues)
        {
            _viewportValues = viewportValues;
        }

        public void UpdateWeaponsStates(IEnumerable<IWeapon> weapons)
        {
            foreach (var weapon in weapons)
            {
                if (weapon.Selected)
                {
                    // A selected weapon is made visible and enabled before it receives the
                    // viewport values.
                    weapon.SetVisible(true);
                    weapon.SetVisibleHands(true);
                    weapon.SetParent(weapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.FirstPersonWeaponPivot.ToString()));
                    weapon.WeaponAnimatorController.SetActive(true);
                    weapon.SetViewportShotValues(_viewportValues);
                }
                else
                {
                    weapon.SetParent(weapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonBackWeaponPoint.ToString()));
                    // Rebind runs while the animator is still enabled, and only then is the
                    // animator switched off.
                    weapon.WeaponAnimatorController.Rebind();
                    weapon.WeaponAnimatorController.SetActive(false);
                    weapon.SetVisibleHands(false);
                    weapon.SetVisible(false);
                }
            }
        }
    }
}
