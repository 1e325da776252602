/*
 * Ad placement passed to both SendEventVideoAdsWatch and SendEventCustomVideo.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EVideoAdsWatchPlacement
    {
        MainScreen,

        BattleResult
    }
}
