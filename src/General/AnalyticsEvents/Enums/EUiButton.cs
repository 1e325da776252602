/*
 * Buttons reported through SendEventUiButton and turned into analytics strings.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EUiButton
    {
        StartBattle,
        Survival,
        Deathmatch,
        Polygon
    }
}
