/*
 * Screen reported with a soft currency event; it has its own string conversion overload.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum ESoftCurrencyScreen
    {
        BattleResults,

        Shop
    }
}
