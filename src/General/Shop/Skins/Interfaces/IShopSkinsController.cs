/*
 * Skin shop window: logic over EShopSkinsLogicUnit, a window and disposable. It is initialized
 * with a skin avatar controller and reports EShopSkinsWindowResult values to subscribers.
 */
using System;
using General.Enums;
using General.ShopSkinsDataProvider.Data;
using GameCore.Lobby.Shop.Skins.Enums;
using General.Shop.Skins.Enums;
using General.SkinAvatarController.Interfaces;
using Engine.Extensions.WindowController.Interfaces;
using Engine.LBV.Interfaces;

namespace General.Shop.Skins.Interfaces
{
    #region

    #endregion

    public interface IShopSkinsController : ILogic<EShopSkinsLogicUnit>, IWindow, IDisposable
    {
        void Initialize(ISkinAvatarController skinAvatarController);

        void SubscribeWindowResult(Action<EShopSkinsWindowResult> onWindowResult);

        /// <summary>
        /// Marked Obsolete, like SetAsFirstSkin below, so every call site gets a build warning.
        /// </summary>
        [Obsolete]
        void SortByCurrencyType(ECurrencyType currencyType);

        [Obsolete]
        void SetAsFirstSkin(ShopSkinData skinData);
    }
}
