/*
 * Daily challenge outcome for SendEventDailyChallenge, with its own string conversion overload.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EDailyChallengeResult
    {
        Skip,
        Finish
    }
}
