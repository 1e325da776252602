/*
 * Why a battle ended, as passed to SendEventBattleFinish and to SetValues.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EBattleFinishReason
    {
        Disconnect,
        Leave,
        CloseGame,
        Normal
    }
}
