/*
 * Sets up the HUD for a player. It hides a fixed set of elements, initializes the controller, then
 * subscribes to the player's weapon and aim events and to the weapon seeker, so button visibility
 * follows the current weapon. The handlers are lambdas, so they cannot be unsubscribed, and each
 * Build for the same player adds another set.
 */
using GameCore.Base.WeaponSeeker.Interfaces;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.EntitiesBuilders.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;
using GameCore.Game.Common.Inventory.Weapons.Enums;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class HudControllerBuilderBase : IHudControllerBuilder
    {
        private readonly IHudController _hudController;
        private readonly IWeaponSeeker _weaponSeeker;

        public HudControllerBuilderBase(IHudController hudController, IWeaponSeeker weaponSeeker)
        {
            _hudController = hudController;
            _weaponSeeker = weaponSeeker;
        }

        public void Build(IPlayer player)
        {
            _hudController.SetElementState(EHudControllerElement.RoomTime, false);
            _hudController.SetElementState(EHudControllerElement.PlayerHp, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);
            _hudController.SetElementState(EHudControllerElement.PlayerStats, false);
            _hudController.SetElementState(EHudControllerElement.PlayersTableButton, false);
            _hudController.SetElementState(EHudControllerElement.InventoryButton, false);
            _hudController.SetElementState(EHudControllerElement.SniperScope, false);
            _hudController.SetElementState(EHudControllerElement.ActionButton, false);
            _hudController.SetElementState(EHudControllerElement.AirdropButton, false);
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
            
            _hudController.Initialize();
            
            // When the default weapon is current, only the fist attack button is shown; any other
            // weapon shows the weapon buttons and the sniper shot button instead.
            player.WeaponsContainer.OnChangeCurrentWeapon += weaponName =>
            {
                if (player.WeaponsContainer.CurrentWeapon == player.WeaponsContainer.DefaultWeapon)
                {
                    _hudController.SetWeaponButtonsState(false);
                    _hudController.SetElementState(EHudControllerElement.FistAttackButton, true);
                    _hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, false);
                }
                else
                {
                    _hudController.SetWeaponButtonsState(true);
                    _hudController.SetElementState(EHudControllerElement.FistAttackButton, false);
                    _hudController.SetElementState(EHudControllerElement.ShotButtonForSniper, true);
                }

                // The crosshair is only switched on here, for sniper weapons; the aim handler
                // below hides it while aiming.
                if (player.WeaponsContainer.CurrentWeapon.WeaponData.WeaponType == EWeaponType.Sniper)
                {
                    _hudController.SetElementState(EHudControllerElement.Crosshire, true);
                }
                
                // The inventory button is hidden again on every weapon change, whatever the
                // weapon.
                _hudController.SetElementState(EHudControllerElement.InventoryButton, false);
            };

            player.WeaponsContainer.OnChangeAimState += aimState =>
            {
                // For a sniper, a true aim state hides the crosshair and a false one shows it;
                // other weapon types leave it unchanged.
                if (player.WeaponsContainer.CurrentWeapon.WeaponData.WeaponType == EWeaponType.Sniper)
                {
                    _hudController.SetElementState(EHudControllerElement.Crosshire, !aimState);
                }
            };

            _weaponSeeker.OnChangeWeaponUnderCursor += isThereWeaponUnderCursor =>
            {
                // The action button mirrors whether the seeker reports a weapon under the cursor.
                _hudController.SetElementState(EHudControllerElement.ActionButton, isThereWeaponUnderCursor);
            };
        }
    }
}
