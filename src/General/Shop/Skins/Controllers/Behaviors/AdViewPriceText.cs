/*
 * Formats a skin's price as progress toward its cost: the count GetGetProgress returns for the
 * skin name, a slash, then CurrencyValue. For example, 3 and 5 give "3/5".
 */
using General.Shop.Skins.Controllers.Behaviors.Interfaces;
using General.Shop.Skins.Interfaces;
using General.ShopSkinsDataProvider.Data;

namespace General.Shop.Skins.Controllers.Behaviors
{
    public class AdViewPriceText : IGetViewPriceText
    {
        private readonly IShopSkinsStorage _shopSkinsStorage;

        public AdViewPriceText(IShopSkinsStorage shopSkinsStorage)
        {
            _shopSkinsStorage = shopSkinsStorage;
        }

        public string GetPriceText(ShopSkinData skinData)
        {
            return $"{_shopSkinsStorage.GetGetProgress(skinData.Name)}/{skinData.CurrencyValue}";
        }
    }
}
