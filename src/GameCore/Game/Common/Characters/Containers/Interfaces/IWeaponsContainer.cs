/*
 * Tracks a character's weapons: an owner, a default weapon, the current weapon and a HasWeapon
 * flag, plus a switch for weapon visibility. Its events report a change of current weapon as a
 * string, a change of aim state as a bool, and each shot of the current weapon.
 */
using System;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Characters.Containers.Interfaces
{
	public interface IWeaponsContainer : IDisposable
	{
		event Action<string> OnChangeCurrentWeapon;
		event Action<bool> OnChangeAimState;
		event Action OnCurrentWeaponShot;

		ICharacter Owner { get; }
		IWeapon DefaultWeapon { get; }
		IWeapon CurrentWeapon { get; }
		bool HasWeapon { get; }

		void SetDefaultWeapon(IWeapon defaultWeapon);
		void SetCurrentWeapon(IWeapon weapon);
		void SetOwner(ICharacter owner);
		void SetWeaponsVisibleState(bool visible);
	}
}
