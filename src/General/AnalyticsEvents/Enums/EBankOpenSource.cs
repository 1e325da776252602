/*
 * Bank open source for analytics; IAnalyticsUnitsConverter turns it into a string.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EBankOpenSource
    {
        MainScreen
    }
}
