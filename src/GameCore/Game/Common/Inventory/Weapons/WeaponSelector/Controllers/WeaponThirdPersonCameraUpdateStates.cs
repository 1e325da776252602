/*
 * Places a character's weapons for a third-person view. The selected weapon goes to the weapon
 * pivot with its animator on and the stored viewport shot values. Other weapons are holstered at
 * the side (pistols) or on the back, with their animators rebound and switched off. All weapons
 * are then shown with hands hidden, after which at most one holstered pistol and one holstered
 * non-pistol stay visible.
 */
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Enums;
using GameCore.Game.Common.Inventory.Weapons.Enums;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
	public class WeaponThirdPersonCameraUpdateStates
	{
		private Vector2 _viewportValues;

		public WeaponThirdPersonCameraUpdateStates(Vector2 viewportValues)
		{
			_viewportValues = viewportValues;
		}

		public void UpdateWeaponsStates(IEnumerable<IWeapon> weapons)
		{
			foreach (var weapon in weapons)
			{
				if (weapon.Selected)
				{
					weapon.SetParent(weapon.Owner.AvatarTransformPoints.GetTransformByKey(ETransformPointKeys.ThirdPersonWeaponPivot.ToString()));
					weapon.WeaponAnimatorController.SetActive(true);
					weapon.SetViewportShotValues(_viewportValues);
				}
				else
				{
					if (weapon.WeaponData.WeaponType == EWeaponType.Pistol)
					{
						weapon.SetParent(weapon.Owner.AvatarTransformPoints
							.GetTransformByKey(ETransformPointKeys.ThirdPersonSideWeaponPoint.ToString()));
					}
					else
					{
						weapon.SetParent(weapon.Owner.AvatarTransformPoints
							.GetTransformByKey(ETransformPointKeys.ThirdPersonBackWeaponPoint.ToString()));
					}
				
					weapon.WeaponAnimatorController.Rebind();
					weapon.WeaponAnimatorController.SetActive(false);
				}

				weapon.SetVisible(true);
				weapon.SetVisibleHands(false);
			}

			CheckAndSetBackAndSideWeaponsVisible(weapons);
		}

		/// <summary>
		/// Keeps the first unselected visible pistol and the first unselected visible non-pistol,
		/// in enumeration order, and hides every other unselected weapon; it runs after
		/// UpdateWeaponsStates has made every weapon visible.
		/// </summary>
		private void CheckAndSetBackAndSideWeaponsVisible(IEnumerable<IWeapon> weapons)
		{
			var sideWeapon = weapons.FirstOrDefault(w => w.WeaponData.WeaponType == EWeaponType.Pistol && !w.Selected && w.Visible);
			var backWeapon = weapons.FirstOrDefault(w => w.WeaponData.WeaponType != EWeaponType.Pistol && !w.Selected && w.Visible);
			foreach (var weapon in weapons)
			{
				if (weapon != sideWeapon && weapon != backWeapon && weapon.Visible && !weapon.Selected)
				{
					weapon.SetVisible(false);
				}
			}
		}
	}
}
