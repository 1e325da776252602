/*
 * Video ad watch outcomes; their values are 0, 1 and 2 in declaration order.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EVideoAdsWatchResult
    {
        Failed,

        Skipped,

        Finished
    }
}
