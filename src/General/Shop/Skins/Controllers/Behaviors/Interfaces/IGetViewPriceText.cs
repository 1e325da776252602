/*
 * Builds the price text shown for a skin from its ShopSkinData.
 */
using General.ShopSkinsDataProvider.Data;

namespace General.Shop.Skins.Controllers.Behaviors.Interfaces
{
    #region

    #endregion

    public interface IGetViewPriceText
    {
        string GetPriceText(ShopSkinData skinData);
    }
}
