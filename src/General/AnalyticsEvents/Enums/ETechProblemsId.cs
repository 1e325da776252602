/*
 * Tech problem id, sent together with an fps count through SendEventTechProblems.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum ETechProblemsId
    {
        FpsLag
    }
}
