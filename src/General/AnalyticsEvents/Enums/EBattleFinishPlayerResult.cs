/*
 * Player outcome passed to SendEventBattleFinish and to the finish controller's SetValues.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EBattleFinishPlayerResult
    {
        Win,

        Lose,

        NoResult
    }
}
