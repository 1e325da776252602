/*
 * Map value passed with battle data to the start and finish analytics controllers.
 */
namespace General.AnalyticsEvents.Enums
{
    #region

    #endregion

    public enum EBattleFinishMap
    {
        GameOne
    }
}
