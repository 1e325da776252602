/*
 * Screen reported through SendEventUiScreen, with its own string overload.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EUiScreen
    {
        MainMenu
    }
}
