/*
 * Holds a list of weapons that are shown one at a time. Adding a weapon selects it at once.
 * Selecting by name or index makes only the match visible, sets it as the container's current
 * weapon and raises OnWeaponChange with its name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
	public class WeaponStorage : IWeaponStorage
	{
		private readonly IWeaponsContainer _weaponsContainer;
		private readonly IList<IWeapon> _weapons;

		public int WeaponCount => _weapons.Count;

		public event Action OnWeaponAdded;
		public event Action<string> OnWeaponChange;

		public WeaponStorage(IWeaponsContainer weaponsContainer)
		{
			_weaponsContainer = weaponsContainer;
			_weapons = new List<IWeapon>();
		}

		/// <summary>
		/// A weapon already in the list, compared by reference, is skipped and raises no events.
		/// </summary>
		public void AddWeapon(IWeapon weapon)
		{
			if (!_weapons.Contains(weapon))
			{
				_weapons.Add(weapon);
				SelectWeapon(weapon.WeaponData.WeaponName);
				OnWeaponAdded?.Invoke();
			}
		}

		/// <summary>
		/// Every weapon whose name matches is made current and reported in turn; a name with no
		/// match hides all weapons.
		/// </summary>
		public void SelectWeapon(string weaponKey)
		{
			foreach (var weapon in _weapons)
			{
				weapon.SetVisible(weapon.WeaponData.WeaponName.Equals(weaponKey));
				if (weapon.WeaponData.WeaponName.Equals(weaponKey))
				{
					_weaponsContainer.SetCurrentWeapon(weapon);
					OnWeaponChange?.Invoke(weaponKey);
				}
			}
		}

		/// <summary>
		/// An index past the end leaves visibility and selection unchanged.
		/// </summary>
		public void SelectWeapon(int weaponIndex)
		{
			if (weaponIndex >= _weapons.Count)
				return;

			for (int i = 0; i < _weapons.Count; i++)
			{
				_weapons[i].SetVisible(i == weaponIndex);
				if (i == weaponIndex)
				{
					_weaponsContainer.SetCurrentWeapon(_weapons[i]);
					OnWeaponChange?.Invoke(_weapons[i].WeaponData.WeaponName);
				}
			}
		}

		public bool WeaponsIsExist(string weaponKey)
		{
			return _weapons.Any(w => w.WeaponData.WeaponName == weaponKey);
		}

		public IEnumerable<IWeapon> GetWeapons()
		{
			return _weapons;
		}

		public IWeapon GetWeapon(string weaponKey)
		{
			return _weapons.FirstOrDefault(w => w.WeaponData.WeaponName == weaponKey);
		}

		/// <summary>
		/// Only clears the list: the weapons are neither hidden nor disposed, and a later Dispose
		/// disposes none of them.
		/// </summary>
		public void RemoveAll()
		{
			_weapons.Clear();
		}

		public void Dispose()
		{
			foreach (var weapon in _weapons)
			{
				weapon.Dispose();
			}

			OnWeaponAdded = null;
			OnWeaponChange = null;
		}
	}
}
