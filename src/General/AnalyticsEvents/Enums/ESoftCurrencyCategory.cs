/*
 * Soft currency event category, passed to SendEventSoftCurrency and turned into a string by the
 * converter.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum ESoftCurrencyCategory
    {
        BuyItem,
        BuySoft,
        Reward
    }
}
