/*
 * Keeps a weapon-selection UI in step with a player's equipped weapons, talking to the view only
 * through binder events keyed by EWeaponSelectorLogicUnit. Inventory events (add, remove, reorder)
 * update a local list of equipped weapons and subscribe or unsubscribe to each weapon's magazine.
 * Magazine changes push refreshed ammo strings and fullness values to the view. Selection requests
 * from code or from the view go through SelectWeapon(IWeapon), which sets the container's current
 * weapon and notifies the view. BinderInitialize must run before Initialize, since Initialize and
 * every later handler send events through the binder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Engine.LBV.Interfaces;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Behaviors.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Enums;
using GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;

namespace GameCore.Game.Common.Inventory.Weapons.WeaponSelector.Controllers
{
	public class WeaponSelector : IWeaponSelector
	{
		/// <summary>
		/// Invoked when the view reports a press of the default-weapon button.
		/// </summary>
		private readonly IWeaponDefaultSelector _weaponDefaultSelector;
		private IPlayer _player;
		/// <summary>
		/// Mirrors the weapons in the group's equip slots, in the order they arrived or, after a
		/// reorder, in GetEquipedItems order; index-based selection and all per-weapon view
		/// dictionaries read it.
		/// </summary>
		private List<IWeapon> _equipedWeapons;
		/// <summary>
		/// Only EWeaponTypeView.Alternative makes the selector send magazine fullness values.
		/// </summary>
		private EWeaponTypeView _weaponTypeView;
		private IInventoryWeaponGroup _weaponGroup;

		private IBinder<EWeaponSelectorLogicUnit> _binder;

		public WeaponSelector(IWeaponDefaultSelector weaponDefaultSelector)
		{
			_weaponDefaultSelector = weaponDefaultSelector;
			_equipedWeapons = new List<IWeapon>();
		}
        
		public void BinderInitialize(IBinder<EWeaponSelectorLogicUnit> binder)
		{
			_binder = binder;
			_binder.AddListenerObject(EWeaponSelectorLogicUnit.SelectWeaponFromView, SelectWeaponFromView);
			_binder.AddListenerObject(EWeaponSelectorLogicUnit.DefaultWeaponButtonPress, DefaultWeaponButtonPress);
		}

		/// <summary>
		/// Subscribes to the container and the inventory group, then asks the view to initialize,
		/// so _binder must already be set. Weapons already in the group are not replayed here, so
		/// only later additions reach _equipedWeapons.
		/// </summary>
		public void Initialize(IPlayer player, EWeaponTypeView weaponTypeView)
		{
			_player = player;
			_player.WeaponsContainer.OnChangeCurrentWeapon += UpdateWeaponDefaultState;
			_weaponTypeView = weaponTypeView;
			_weaponGroup = _player.Inventory.Weapons;
			_weaponGroup.OnAddItem += OnAddedWeapon;
			_weaponGroup.OnRemoveItem += OnRemoveWeapon;
			_weaponGroup.OnChangeOrder += OnChangeOrderWeapon;

			_binder.InvokeEvent(EWeaponSelectorLogicUnit.InitializeView, null);
		}

		void OnChangeBulletCurrentMagazine()
		{
			UpdateWeaponCurrent();
			UpdateWeaponsFullnessValues();
		}

		/// <summary>
		/// Items added outside equip slots are ignored. A new equipped weapon becomes current only
		/// when nothing or the default weapon is held, so picking one up never replaces another
		/// non-default weapon in hand.
		/// </summary>
		void OnAddedWeapon(IWeapon weapon, int index)
		{
			if (_weaponGroup.IsIndexEquip(index))
			{
				_equipedWeapons.Add(weapon);

				if (_player.WeaponsContainer.CurrentWeapon == null || _player.WeaponsContainer.CurrentWeapon == _player.WeaponsContainer.DefaultWeapon)
				{
					SelectWeapon(weapon);
				}

				WeaponAddInternal(weapon);
				UpdateWeaponsBulletStrings();
				UpdateWeaponsFullnessValues();
			}
		}

		/// <summary>
		/// If the removed weapon was held, selection falls back to the first equipped item or, with
		/// none left, to the default weapon.
		/// </summary>
		void OnRemoveWeapon(IWeapon weapon, int index)
		{
			if (_weaponGroup.IsIndexEquip(index))
			{
				_equipedWeapons.Remove(weapon);
				WeaponRemoveInternal(weapon);

				if (_player.WeaponsContainer.CurrentWeapon == weapon)
				{
					SelectCurrentWeapon();
				}

				UpdateWeaponsBulletStrings();
				UpdateWeaponsFullnessValues();
			}
		}

		/// <summary>
		/// A swap touching any equip slot rebuilds the equipped list from scratch: every old weapon
		/// is unsubscribed and removed from the view, then the group's current equipped items are
		/// re-added, so the view ends up in the new order. If the held weapon moved out of the
		/// equip slots, a new one is selected before the view refreshes.
		/// </summary>
		private void OnChangeOrderWeapon(int indexA, int indexB)
		{
			if (_weaponGroup.IsIndexEquip(indexA) || _weaponGroup.IsIndexEquip(indexB))
			{
				foreach (var weapon in _equipedWeapons)
					WeaponRemoveInternal(weapon);

				_equipedWeapons = new List<IWeapon>(_weaponGroup.GetEquipedItems());

				foreach (var weapon in _equipedWeapons)
					WeaponAddInternal(weapon);

				int currentWeaponIndex = _weaponGroup.GetIndexByItem(_player.WeaponsContainer.CurrentWeapon);
				if (!_weaponGroup.IsIndexEquip(currentWeaponIndex))
					SelectCurrentWeapon();

				UpdateView();
			}
		}

		/// <summary>
		/// Magazine ammo and bullet events both route to OnChangeBullet; WeaponRemoveInternal must
		/// undo exactly these subscriptions.
		/// </summary>
		private void WeaponAddInternal(IWeapon weapon)
		{
			weapon.WeaponMagazine.OnChangeAmmo += OnChangeBullet;
			weapon.WeaponMagazine.OnChangeBullet += OnChangeBullet;

			_binder.InvokeEvent(EWeaponSelectorLogicUnit.AddWeapon, weapon);
		}

		private void WeaponRemoveInternal(IWeapon weapon)
		{
			weapon.WeaponMagazine.OnChangeAmmo -= OnChangeBullet;
			weapon.WeaponMagazine.OnChangeBullet -= OnChangeBullet;

			_binder.InvokeEvent(EWeaponSelectorLogicUnit.RemoveWeapon, weapon);
		}

		private void OnChangeBullet()
		{
			UpdateWeaponCurrent();
			UpdateWeaponsBulletStrings();
			UpdateWeaponsFullnessValues();
		}

		/// <summary>
		/// With no equipped items the default weapon is set directly, without the SelectWeapon
		/// event that SelectWeapon(IWeapon) sends to the view.
		/// </summary>
		private void SelectCurrentWeapon()
		{
			if (_weaponGroup.EquipItemsCount == 0)
			{
				_player.WeaponsContainer.SetCurrentWeapon(_player.WeaponsContainer.DefaultWeapon);
				UpdateWeaponCurrent();
				UpdateWeaponsFullnessValues();
			}
			else
			{
				var items = _weaponGroup.GetEquipedItems();
				SelectWeapon(items.FirstOrDefault());
			}
		}

		/// <summary>
		/// Indexes at or past the end of the equipped list are ignored.
		/// </summary>
		public void SelectWeapon(int index)
		{
			if (index >= _equipedWeapons.Count)
				return;

			IWeapon weapon = _equipedWeapons[index];
			SelectWeapon(weapon);
		}

		/// <summary>
		/// Looks the name up only among equipped weapons; an unknown name yields null, which
		/// SelectWeapon(IWeapon) ignores.
		/// </summary>
		public void SelectWeapon(string weaponName)
		{
			IWeapon weapon = _equipedWeapons?.FirstOrDefault(w => w.Name == weaponName);
			SelectWeapon(weapon);
		}

		public void SelectWeapon(IWeapon weapon)
		{
			if (weapon != null)
			{
				_player.WeaponsContainer.SetCurrentWeapon(weapon);
				_binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeapon, weapon);

				UpdateWeaponCurrent();
				UpdateWeaponsFullnessValues();
			}
		}

		/// <summary>
		/// Pressing the weapon that is already held reloads it instead of selecting it again.
		/// </summary>
		private void SelectWeaponFromView(object someObject)
		{
			var weapon = (IWeapon) someObject;
			if (_player.WeaponsContainer.CurrentWeapon != weapon)
			{
				SelectWeapon(weapon.Name);
			}
			else
			{
				weapon?.WeaponMagazine.Reload();
			}
		}

		private void DefaultWeaponButtonPress(object someObject)
		{
			_weaponDefaultSelector.Select();
		}

		/// <summary>
		/// Resends the full view state: the current selection, the default-button state, fullness
		/// values and ammo strings.
		/// </summary>
		public void UpdateView()
		{
			_binder.InvokeEvent(EWeaponSelectorLogicUnit.SelectWeapon, _player.WeaponsContainer.CurrentWeapon);

			UpdateWeaponDefaultState(_player.WeaponsContainer.CurrentWeapon?.Name);
			UpdateWeaponsFullnessValues();
			UpdateWeaponsBulletStrings();
		}

		/// <summary>
		/// Handles the container's current-weapon change, which passes the weapon's name; the view
		/// gets true when that name matches the default weapon's.
		/// </summary>
		private void UpdateWeaponDefaultState(string weaponKey)
		{
			var isEquals = weaponKey == _player.WeaponsContainer.DefaultWeapon.Name;
			_binder.InvokeEvent(EWeaponSelectorLogicUnit.SetDefaultWeaponSelectState, isEquals);
		}

		private void UpdateWeaponCurrent()
		{
			var container = _player.WeaponsContainer;
	    
			// The default weapon and an empty hand both show 0/0.
			string weaponBulletCountString = "0/0";
			if (container.CurrentWeapon != null && container.CurrentWeapon != container.DefaultWeapon)
			{
				weaponBulletCountString = GetWeaponString(container.CurrentWeapon.WeaponMagazine);
			}

			_binder.InvokeEvent(EWeaponSelectorLogicUnit.SetCurrentWeaponBulletCount, weaponBulletCountString);
		}

		/// <summary>
		/// Sends a map from each equipped weapon to its ammo string.
		/// </summary>
		private void UpdateWeaponsBulletStrings()
		{
			var dict = new Dictionary<IWeapon, string>();
			foreach (var weapon in _equipedWeapons)
			{
				dict.Add(weapon, weapon == null ? string.Empty : GetWeaponString(weapon.WeaponMagazine));
			}
	    
			_binder.InvokeEvent(EWeaponSelectorLogicUnit.SetWeaponBulletStrings, dict);
		}

		private void UpdateWeaponsFullnessValues()
		{
			if (_weaponTypeView == EWeaponTypeView.Alternative)
			{
				var dict = new Dictionary<IWeapon, float>();
				foreach (var weapon in _equipedWeapons)
				{
					dict.Add(weapon, GetWeaponMagazineFullness(weapon));
				}
		    
				_binder.InvokeEvent(EWeaponSelectorLogicUnit.SetWeaponsMagazineFullnessValues, dict);
			}
		}

		/// <summary>
		/// Gives the loaded share of the magazine: 15 bullets in a 30-round magazine gives 0.5. A
		/// missing weapon or magazine gives 0.
		/// </summary>
		private float GetWeaponMagazineFullness(IWeapon weapon)
		{
			if (weapon == null || weapon.WeaponMagazine == null)
			{
				return 0f;
			}
	    
			return (float) weapon.WeaponMagazine.BulletCount / weapon.WeaponMagazine.BulletCountInMagazine;
		}

		private string GetWeaponString(IWeaponMagazine weaponMagazine)
		{
			if (weaponMagazine == null)
			{
				return "0/0";
			}

			// Reserve counts above 9999 show as ∞: 12 loaded with 240 in total reads 12/240, while
			// 12 loaded with 10000 reads 12/∞.
			var weaponTotalString = weaponMagazine.TotalBulletCount > 9999 ? "∞" : weaponMagazine.TotalBulletCount.ToString();
			return $"{weaponMagazine.BulletCount}/{weaponTotalString}";
		}


		/// <summary>
		/// Unsubscribes the inventory and container handlers. Initialize must have run first, as
		/// _weaponGroup is used without a null check.
		/// </summary>
		public void Dispose()
		{
			_weaponGroup.OnAddItem -= OnAddedWeapon;
			_weaponGroup.OnRemoveItem -= OnRemoveWeapon;
			_weaponGroup.OnChangeOrder -= OnChangeOrderWeapon;

			if (_player != null)
			{
				_player.WeaponsContainer.OnChangeCurrentWeapon -= UpdateWeaponDefaultState;
			}
		}
	}
}
