/*
 * Formats a skin's price as its CurrencyValue with thousands split by a space, so 15000 gives "15
 * 000". No progress or balance is read, so the text is the same for every player.
 */
using Engine.Extensions.CurrencyStorage.Interfaces;
using General.Enums;
using General.Shop.Skins.Controllers.Behaviors.Interfaces;
using General.ShopSkinsDataProvider.Data;

namespace General.Shop.Skins.Controllers.Behaviors
{
    public class DefaultViewPriceText : IGetViewPriceText
    {
        private readonly ICurrencyStorage<ECurrencyType> _currencyStorage;

        public DefaultViewPriceText(ICurrencyStorage<ECurrencyType> currencyStorage)
        {
            _currencyStorage = currencyStorage;
        }

        public string GetPriceText(ShopSkinData skinData)
        {
            return skinData.CurrencyValue.ToString("## ###");
        }
    }
}
