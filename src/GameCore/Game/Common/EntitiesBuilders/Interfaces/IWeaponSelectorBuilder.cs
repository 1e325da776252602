/*
 * Builds a weapon selector for the local player under a parent transform and exposes the current
 * selector through a property. The builder is disposable.
 */
using System;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using UnityEngine;

namespace GameCore.Game.Common.EntitiesBuilders.Interfaces
{
	public interface IWeaponSelectorBuilder : IDisposable
	{
		IWeaponSelector CurrentWeaponSelector { get; }

		void Build(IPlayer localPlayer, Transform weaponSelectorParent);
	}
}
