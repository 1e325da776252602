/*
 * Tracks the weapon a character holds and re-raises that weapon's shot and aim events as its own,
 * so listeners subscribe here once rather than to each weapon. SetCurrentWeapon moves the
 * selection state and the event wiring from the old weapon to the new one, then announces the new
 * weapon's name.
 */
using System;
using GameCore.Game.Common.Characters.Containers.Interfaces;
using GameCore.Game.Common.Characters.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Weapon.Interfaces;
using GameCore.Game.Common.Inventory.Structure.Interfaces;

namespace GameCore.Game.Common.Characters.Containers
{
  public class WeaponsContainer : IWeaponsContainer
  {
    #region Public events

    public event Action<string> OnChangeCurrentWeapon;

    public event Action<bool> OnChangeAimState;

    public event Action OnCurrentWeaponShot;

    #endregion

    #region Public properties

    public ICharacter Owner { get; protected set; }

    public IWeapon DefaultWeapon { get; private set; }

    public IWeapon CurrentWeapon { get; private set; }

    public bool HasWeapon => CurrentWeapon != null;

    #endregion

    #region Public methods

    public void SetDefaultWeapon(IWeapon defaultWeapon)
    {
      DefaultWeapon = defaultWeapon;
    }

    public void SetCurrentWeapon(IWeapon weapon)
    {
      // Reselecting the same weapon does nothing, so no event fires and aim is not reset.
      if (CurrentWeapon == weapon)
        return;

      // The outgoing weapon stops aiming and is unhooked, so its later shots or aim changes no
      // longer reach this container's events.
      if (CurrentWeapon != null)
      {
        CurrentWeapon?.AimBehavior.StopAim();
        CurrentWeapon.SetSelectedState(false);
        CurrentWeapon.OnShot -= OnCurrentWeaponShotInvokator;
        CurrentWeapon.AimBehavior.OnChangeAimState -= OnChangeAimStateInvokator;
      }

      CurrentWeapon = weapon;

      if (CurrentWeapon != null)
      {
        CurrentWeapon = weapon;
        CurrentWeapon.SetSelectedState(true);
        CurrentWeapon.OnShot += OnCurrentWeaponShotInvokator;
        CurrentWeapon.AimBehavior.OnChangeAimState += OnChangeAimStateInvokator;
        CurrentWeapon.AimBehavior.StopAim();
      }

      // Passing null unequips, and the change is reported with an empty string instead of a name.
      OnChangeCurrentWeapon?.Invoke(weapon == null ? string.Empty : weapon.Data.Name);
    }

    private void OnCurrentWeaponShotInvokator()
    {
      OnCurrentWeaponShot?.Invoke();
    }

    private void OnChangeAimStateInvokator(bool state)
    {
      OnChangeAimState?.Invoke(state);
    }

    public void SetOwner(ICharacter owner)
    {
      Owner = owner;
    }

    /// <summary>
    /// Owner must be set through SetOwner first, because the owner's equipped items are read; the
    /// default weapon is toggled as well.
    /// </summary>
    public void SetWeaponsVisibleState(bool isVisible)
    {
      DefaultWeapon?.SetVisible(isVisible);
      foreach (var weapon in Owner.Inventory.Weapons.GetEquipedItems())
      {
        weapon.SetVisible(isVisible);
      }
    }

    public void Dispose()
    {
      // Only the currently selected weapon is disposed before the event fields are cleared.
      CurrentWeapon?.Dispose();

      OnChangeCurrentWeapon = null;
      OnCurrentWeaponShot = null;
    }

    #endregion
  }
}
