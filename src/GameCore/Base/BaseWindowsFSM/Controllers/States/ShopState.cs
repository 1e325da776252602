/*
 * Acts as the hub shop state that keeps the bank and skins windows open together. Moving into
 * either sub-shop state leaves both windows open and hides only the HUD and base windows. Moving
 * anywhere else closes both windows. On return from a sub-shop it shows the HUD and base windows
 * again, and on every entry it ends any aiming.
 */
using Engine.Extensions.TemplateFSM.Interfaces;
using GameCore.Base.BaseWindows.Interfaces;
using GameCore.Base.BaseWindowsFSM.Enums;
using GameCore.Game.Common.Characters.Player.Interfaces;
using GameCore.Game.Common.HudController.Interfaces;
using General.Shop.Bank.Interfaces;
using General.Shop.Skins.Interfaces;

namespace GameCore.Base.BaseWindowsFSM.Controllers.States
{
    public class ShopState : IStateFSM<EBaseWindowType>
    {
        #region Fields

        private readonly IShopBankController _shopBankController;
        private readonly IShopSkinsController _shopSkinsController;
        private readonly IPlayer _localPlayer;
        private readonly IBaseWindowsController _baseWindowsController;
        private readonly IHudController _hudController;

        private IControllerFSM<EBaseWindowType> _controllerFSM;

        #endregion


        #region Constructor

        public ShopState(IShopBankController shopBankController, IShopSkinsController shopSkinsController,
            IPlayer localPlayer, IBaseWindowsController baseWindowsController, IHudController hudController)
        {
            _shopBankController = shopBankController;
            _shopSkinsController = shopSkinsController;
            _localPlayer = localPlayer;
            _baseWindowsController = baseWindowsController;
            _hudController = hudController;
        }

        #endregion


        #region Methods

        public void Initialize(IControllerFSM<EBaseWindowType> controllerFSM)
        {
            _controllerFSM = controllerFSM;
        }

        public void OnEnter(EBaseWindowType pastState)
        {
            // Coming back from a sub-shop, the HUD and base windows are shown again. Those states
            // also restore them in their own OnExit.
            if (pastState == EBaseWindowType.ShopBank || pastState == EBaseWindowType.ShopSkins)
            {
                _hudController.ActivateHudRoot();
                _baseWindowsController.Show();
            }

            if (_localPlayer.WeaponsContainer.HasWeapon &&
                _localPlayer.WeaponsContainer.CurrentWeapon.AimBehavior.AimState)
                _localPlayer.WeaponsContainer.CurrentWeapon.AimBehavior.StopAim();

            // Both shop windows are shown on every entry, whichever state came before.
            _shopBankController.Show();
            _shopSkinsController.Show();
        }

        public void OnExit(EBaseWindowType nextState)
        {
            // When heading into a sub-shop, the shop windows stay open beneath it. Any other
            // target closes both.
            if (nextState == EBaseWindowType.ShopBank || nextState == EBaseWindowType.ShopSkins)
            {
                _hudController.DeactivateHudRoot();
                _baseWindowsController.Close();
            }
            else
            {
                _shopBankController.Close();
                _shopSkinsController.Close();
            }
        }

        #endregion
    }
}
