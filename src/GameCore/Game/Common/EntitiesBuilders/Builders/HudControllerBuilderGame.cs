/*
 * Prepares the in-game HUD for the local player. It hides five elements, initializes the
 * controller, then keeps the attack buttons in line with the current weapon whenever it changes.
 */
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Enums;
using GameCore.Game.Common.HudController.Interfaces;

namespace GameCore.Game.Common.EntitiesBuilders.Builders
{
    public class HudControllerBuilderGame : Interfaces.IHudControllerBuilder
    {
        private IHudController _hudController;

        public HudControllerBuilderGame(IHudController hudController)
        {
            _hudController = hudController;
        }

        public void Build(IPlayer player)
        {
            // These elements are switched off before Initialize is called.
            _hudController.SetElementState(EHudControllerElement.SniperScope, false);
            _hudController.SetElementState(EHudControllerElement.ActionButton, false);
            _hudController.SetElementState(EHudControllerElement.AirdropButton, false);
            _hudController.SetElementState(EHudControllerElement.AidKitButton, false);
            _hudController.SetElementState(EHudControllerElement.PlayerArmor, false);

            _hudController.Initialize();

            // The weaponName argument is ignored; the check compares the current weapon with the
            // default weapon. Holding the default weapon shows the fist button and hides weapon
            // buttons and the sniper shot button; any other weapon does the opposite. The weapon
            // held at Build time is not applied here, only later changes.
            player.WeaponsContainer.OnChangeCurrentWeapon +=(weaponName) =>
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
            };

        }


    }
}
